#!/bin/bash
# Test command: builds the native stand-ins and the device stand-in, then runs every test of
# the solution under Mono and Xvfb. LD_PRELOAD lets the tests open their socat ptys as serial
# ports; DEVICE_STANDIN_EXE tells them where the device stand-in is. /dev/ttyS* stays hidden.
# Arguments go to dotnet test (e.g. --filter DeviceLinkTests).
set -euo pipefail

root=$(cd "$(dirname "$0")/.." && pwd)
"$root/stubs/native/build.sh"
dotnet build "$root/stubs/device/DeviceStandIn.csproj" -nologo -v q

export MONO_IOMAP=all
export DEVICE_STANDIN_EXE="$root/stubs/device/bin/Debug/net48/DeviceStandIn.exe"
export LD_PRELOAD="$root/stubs/native/bin/libptyserial.so"
exec "$root/stubs/hide-ttyS.sh" xvfb-run -a dotnet test "$root/Pult.slnx" "$@"
