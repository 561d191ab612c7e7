#!/usr/bin/env bash
# Builds WebComDev and its tests, starts the stand-ins and runs the tests under Mono and Xvfb.
set -eu
cd "$(dirname "$0")"
. stubs/stubs.sh
out=$PWD/tests/bin/Debug/net48
stubs_start "$out"
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a env LD_PRELOAD="$STUBS_PRELOAD" mono "$runner" "$out/WebComDev.Tests.dll"
