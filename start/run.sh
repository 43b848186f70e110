#!/usr/bin/env bash
# The one start command: builds the start, then runs the game from the Splash scene.
# Typed commands come on standard input, one a line (see README.md).
set -e
cd "$(dirname "$0")/.."
dotnet build start/Start.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet start/bin/Debug/net10.0/Start.dll
