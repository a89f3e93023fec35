#!/usr/bin/env bash
# Starts the program under Mono on Linux: builds it, starts the serial module stand-in on port
# COM<n> (n is the first argument, 3 by default) in the program's folder, then the program.
# Answer the program's question with the same n.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=COM${1:-3}
dotnet build "$here/WindowsApplication1.csproj" -nologo -v q
cd "$here/bin/Debug/net48"
socat pty,raw,echo=0,link="$port" EXEC:"python3 $here/../../stubs/serial-module/module.py" &
module=$!
trap 'kill $module 2>/dev/null || true' EXIT
while [ ! -e "$port" ]; do sleep 0.1; done
LD_PRELOAD="$PWD/libptymodem.so" mono WindowsApplication1.exe
