/*
 * Stand-in for the modem lines (RTS, DTR, CTS...) of a real serial port. Mono's SerialPort sets
 * RTS/DTR with TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC when it opens a port; a pty has no modem lines
 * and answers ENOTTY, so Open fails. Loaded with LD_PRELOAD, this library lets those ioctls
 * (and the break ioctls) succeed on pseudo-terminals only; every other call is passed through.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    unsigned int major = major(st.st_rdev);
    return (major >= 136 && major <= 143) || major == 5 /* ptmx */;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && is_pty(fd)) {
        switch (request) {
        case TIOCMGET:
            if (arg)
                *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
        case TIOCSBRK:
        case TIOCCBRK:
            return 0;
        }
    }
    return result;
}
