#!/bin/bash
# Installer example for InstallDriverLib: does the Windows installer host's part on this
# machine (Mono's installutil cannot run installers).
#   stubs/installer/install.sh [--no-driver]
# Builds the solution and lays out an installed program in $PULT_INSTALL_DIR (default
# /tmp/pult-install): Pult's output, InstallDriverLib.dll and, unless --no-driver, the stand-in
# driver installer drivers/CP210xVCPInstaller_x64.exe. Then InstallerHost runs the installer
# (Install, then Commit) with the cmd.exe stand-in first on PATH: Install runs the driver
# installer through cmd.exe (see cmd.log and driver.log there) or reports a missing one in a
# message box (dismiss it to go on), and Committed starts Pult.exe from that folder (its settings
# in ./home there); the script ends when that Pult.exe is closed. Committed starts
# "<folder>\Pult.exe"; Mono then takes the folder above as the application base, so MONO_PATH
# names the install folder for Pult's assemblies. /dev/ttyS* stays hidden. Without a display all
# runs under Xvfb and ends 20 s after the commit (with --no-driver it needs a display).
set -euo pipefail

root=$(cd "$(dirname "$0")/../.." && pwd)
here="$root/stubs/installer"
dir=${PULT_INSTALL_DIR:-/tmp/pult-install}
out="$root/Pult/bin/Debug/net48"

dotnet build "$root/Pult.slnx" -nologo -v q
mkdir -p "$dir/home"
rm -rf "$dir/drivers" "$dir/cmd.log" "$dir/driver.log"
cp "$out"/*.dll "$out"/*.exe "$out"/*.config "$root/InstallDriverLib/bin/Debug/net48/InstallDriverLib.dll" "$dir/"
cp -r "$out/languages" "$dir/"
if [ "${1:-}" != "--no-driver" ]; then
    mkdir -p "$dir/drivers"
    install -m 755 "$here/CP210xVCPInstaller_x64.exe" "$dir/drivers/"
fi
mcs -nologo -out:"$dir/home/InstallerHost.exe" -r:System.Configuration.Install "$here/InstallerHost.cs"

# Runs the host, then waits (without a display: 20 s, then ends it) for the Pult.exe it started,
# found as the mono process working in $dir.
run='mono home/InstallerHost.exe InstallDriverLib.dll
     pids() { for p in $(pgrep -x "mono|mono-sgen"); do [ "$(readlink /proc/$p/cwd)" = "$PWD" ] && echo $p; done; return 0; }
     for i in $(seq 20); do [ -z "$(pids)" ] || [ -n "$1" ] || break; sleep 1; done
     started=$(pids); echo "installer example: Pult.exe running: ${started:-no}"
     if [ -n "$1" ]; then kill $started 2>/dev/null || true; else while [ -n "$(pids)" ]; do sleep 1; done; fi'
xvfb=()
[ -z "${DISPLAY:-}" ] && xvfb=(xvfb-run -a)
cd "$dir"
HOME="$dir/home" MONO_IOMAP=all MONO_PATH="$dir" PATH="$here:$PATH" \
    "$root/stubs/hide-ttyS.sh" "${xvfb[@]}" bash -c "$run" run "${xvfb[*]}"
echo "installer example: cmd.log:"; cat cmd.log 2>/dev/null || echo "(none)"
echo "installer example: driver.log:"; cat driver.log 2>/dev/null || echo "(none)"
