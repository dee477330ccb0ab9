#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono and Xvfb, each run with settings of its own.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build PowerDesk.sln -nologo -v quiet
export MONO_IOMAP=all XDG_CONFIG_HOME="$(mktemp -d)"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" bin/Tests.dll -noshadow -parallel none | tee /tmp/xunit.out
rc=${PIPESTATUS[0]}
set -e
awk '/Total:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { print t - f - e " passed, " f + e " failed" }' /tmp/xunit.out
exit $rc
