#!/bin/bash
# Builds the game and plays the console host's part: /Application serves the built game with
# its content, /Documents holds the saves. `./run.sh` starts the game with standard input as
# the gamepad; `./run.sh test` runs the tests.
set -e
cd "$(dirname "$0")"
dotnet build src/AppMain.csproj -c Release -nologo -v q </dev/null >&2
ln -sfn "$PWD/src/bin/Release/net10.0" /Application
mkdir -p /Documents
if [ "$1" = test ]; then
	exec dotnet test tests -c Release -nologo </dev/null
fi
exec dotnet src/bin/Release/net10.0/AppMain.dll
