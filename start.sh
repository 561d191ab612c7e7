#!/usr/bin/env bash
# Builds WebComDev, starts the stand-ins and runs it from its output folder under Mono and Xvfb.
set -eu
cd "$(dirname "$0")"
. stubs/stubs.sh
out=$PWD/src/bin/Debug/net48
stubs_start "$out"
cd "$out"
xvfb-run -a env LD_PRELOAD="$STUBS_PRELOAD" mono WebComDev.exe
