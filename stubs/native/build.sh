#!/bin/sh
# Builds the native stand-ins into stubs/native/bin/: libptyserial.so (LD_PRELOAD: modem-line
# ioctls succeed on ptys, so Mono opens a pty as a serial port) and libbeep.so (kernel32.dll Beep).
set -e
dir=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$dir/bin"
gcc -shared -fPIC -O2 -Wall -o "$dir/bin/libptyserial.so" "$dir/ptyserial.c" -ldl
gcc -shared -fPIC -O2 -Wall -o "$dir/bin/libbeep.so" "$dir/beep.c"
