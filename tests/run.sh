#!/usr/bin/env bash
# Builds RDeskClMgr, its stand-ins and the tests, then runs the tests under Mono and Xvfb.
# The console runner runs from the tests' output folder: the program writes its files beside
# the entry assembly.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build RDeskClMgr.slnx -nologo -v q
cd tests/RDeskClMgr.Tests/bin/Debug/net48
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe RDeskClMgr.Tests.dll -noappdomain -parallel none "$@"
