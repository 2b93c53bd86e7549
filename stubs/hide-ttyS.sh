#!/bin/sh
# Runs a command with the machine's /dev/ttyS* hidden: in a private mount namespace /dev/null is
# bound over each of them, so a serial port search can never write to those ports.
set -e
set -- /dev/ttyS* -- "$@"
if [ "$1" = "/dev/ttyS*" ]; then
    shift 2
    exec "$@"
fi
exec unshare -m --propagation private sh -c '
    while [ "$1" != "--" ]; do mount --bind /dev/null "$1"; shift; done
    shift
    exec "$@"' hide-ttyS "$@"
