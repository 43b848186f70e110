#!/usr/bin/env bash
# The one start command: builds the start and the game server stand-in, starts the server on a free
# loopback port, points the game at it with http_proxy, runs the game from the Splash scene and stops
# the server when the game ends. Typed commands come on standard input, one a line (see README.md).
set -e
cd "$(dirname "$0")/.."
dotnet build start/Start.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q -clp:ErrorsOnly >&2
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --urls "http://127.0.0.1:$port" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q listening "$log"; do
	kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
	sleep 0.2
done
export http_proxy="http://127.0.0.1:$port" no_proxy=
dotnet start/bin/Debug/net10.0/Start.dll
