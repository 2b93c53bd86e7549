/*
 * Stand-in for kernel32.dll Beep (the PC speaker on Windows). Mono maps the program's
 * [DllImport("kernel32.dll")] Beep here through the dllmap in the run's $HOME/.mono/config.
 * It logs the tone to stderr and, when BEEP_LOG names a file, appends it there, then waits
 * for the tone's duration as the real call does.
 */
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <unistd.h>

int Beep(unsigned int frequency, unsigned int duration)
{
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));

    fprintf(stderr, "BEEP %s %u Hz %u ms\n", stamp, frequency, duration);
    const char *path = getenv("BEEP_LOG");
    if (path && *path) {
        FILE *f = fopen(path, "a");
        if (f) {
            fprintf(f, "BEEP %s %u Hz %u ms\n", stamp, frequency, duration);
            fclose(f);
        }
    }
    usleep((useconds_t)duration * 1000);
    return 1;
}
