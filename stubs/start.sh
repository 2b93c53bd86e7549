#!/bin/bash
# Start command for the program on this machine, with the stand-ins for what is not here:
#   stubs/start.sh [--fresh] [--detector gamma|beta|alpha|neutron] [--old] [--full] [--records N] [--verbose]
# Builds the native stand-ins and the solution, makes the run's HOME (its .mono/config maps
# kernel32.dll Beep to libbeep.so; the program's saved settings live there between runs, --fresh
# empties it), joins /dev/ttyUSB0 to the device stand-in through a socat pty pair, hides
# /dev/ttyS*, and runs Pult.exe under Mono (under Xvfb when there is no display). Every other
# argument goes to the device stand-in (stubs/device). Beeps are logged to $RUN_DIR/beep.log.
set -euo pipefail

root=$(cd "$(dirname "$0")/.." && pwd)
run_dir=${PULT_RUN_DIR:-/tmp/pult-run}
device_args=()
for arg in "$@"; do
    if [ "$arg" = "--fresh" ]; then rm -rf "$run_dir/home"; else device_args+=("$arg"); fi
done

"$root/stubs/native/build.sh"
dotnet build "$root/Pult.slnx" -nologo -v q
dotnet build "$root/stubs/device/DeviceStandIn.csproj" -nologo -v q
install -D -m 755 "$root/stubs/scanner/scanner.sh" "$root/Pult/bin/Debug/net48/Scanner/Scanner.exe"

mkdir -p "$run_dir/home/.mono"
cat > "$run_dir/home/.mono/config" <<CONFIG
<configuration>
  <dllmap dll="kernel32.dll">
    <dllentry dll="$root/stubs/native/bin/libbeep.so" name="Beep" target="Beep"/>
  </dllmap>
</configuration>
CONFIG

if [ -e /dev/ttyUSB0 ] && [ ! -L /dev/ttyUSB0 ]; then
    echo "start.sh: /dev/ttyUSB0 is a real device here; not replacing it" >&2
    exit 1
fi
rm -f /dev/ttyUSB0 "$run_dir/device-tty"

pids=()
cleanup() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    [ -L /dev/ttyUSB0 ] && rm -f /dev/ttyUSB0
    return 0
}
trap cleanup EXIT INT TERM

socat pty,raw,echo=0,link=/dev/ttyUSB0 "pty,raw,echo=0,link=$run_dir/device-tty" &
pids+=($!)
for _ in $(seq 50); do [ -e "$run_dir/device-tty" ] && [ -e /dev/ttyUSB0 ] && break; sleep 0.1; done

mono "$root/stubs/device/bin/Debug/net48/DeviceStandIn.exe" --port "$run_dir/device-tty" "${device_args[@]}" &
pids+=($!)

xvfb=()
[ -z "${DISPLAY:-}" ] && xvfb=(xvfb-run -a)

cd "$root/Pult/bin/Debug/net48"
HOME="$run_dir/home" MONO_IOMAP=all BEEP_LOG="$run_dir/beep.log" \
LD_PRELOAD="$root/stubs/native/bin/libptyserial.so" \
    "$root/stubs/hide-ttyS.sh" "${xvfb[@]}" mono Pult.exe
