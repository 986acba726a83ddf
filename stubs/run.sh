#!/usr/bin/env bash
# Starts the stub server (stand-in for the company's server) and the host (stand-in for the phone)
# against it, on 127.0.0.1:${PORT:-5080}. The host reads one command a line from standard input;
# the server stops when the host ends.
set -euo pipefail
cd "$(dirname "$0")/.."
port="${PORT:-5080}"
dotnet build Ralviren.slnx -nologo -v q -clp:ErrorsOnly >&2
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" < /dev/null &
server=$!
trap 'kill $server 2>/dev/null; wait $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do kill -0 $server; sleep 0.2; done
dotnet stubs/Host/bin/Debug/net10.0/Host.dll "http://127.0.0.1:$port/"
