#!/usr/bin/env bash
# Starts the program: builds it if needed, starts the stand-in platform (stubs/PlatformServer) on 127.0.0.1:5080,
# then DruidesOfflineUI.exe under Mono (under xvfb-run where there is no display). Arguments go to the program
# (e.g. create_signature).
set -euo pipefail
cd "$(dirname "$0")"
out=DruidesClient/bin/Release/net48
[ -f "$out/DruidesOfflineUI.exe" ] || dotnet build Druides.sln -c Release -nologo -v q
[ -f "$out/libgenrsa2022MSC.so" ] || bash stubs/genrsa/build.sh "$out"
server=stubs/PlatformServer/bin/Release/net48/PlatformServer.exe
mono "$server" 5080 "${PLATFORM_DATA:-$HOME/.druides-platform}" > /tmp/druides-platform.log 2>&1 &
server_pid=$!
trap 'kill $server_pid 2>/dev/null || true' EXIT
export MONO_IOMAP=all
cd "$out"
if [ -n "${DISPLAY:-}" ]; then mono DruidesOfflineUI.exe "$@"; else xvfb-run -a mono DruidesOfflineUI.exe "$@"; fi
