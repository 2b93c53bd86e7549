#!/bin/sh
# Stand-in for the external scanner program that "Connect to DB" starts (setting ScannerExePath,
# by default Scanner\Scanner.exe under the program's working folder; stubs/start.sh puts this
# script there as Scanner/Scanner.exe). It prints its arguments (port, baud, Ru|En) and appends
# them to scanner.log beside itself, stays open SCANNER_SECONDS (default 5) as the real program
# would while in use, and exits.
log="$(dirname "$0")/scanner.log"
echo "$(date '+%F %T') scanner started: $*" | tee -a "$log"
sleep "${SCANNER_SECONDS:-5}"
echo "$(date '+%F %T') scanner exits" | tee -a "$log"
