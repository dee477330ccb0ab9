#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono and Xvfb, each run with settings of its own.
# Tests marked [Trait("Process", "Own")] run in a process of their own, tried twice: Mono's X
# clipboard does not always answer requests in a process that ran other forms, nor always at once.
set -euo pipefail
cd "$(dirname "$0")/.."
export runner="${runner:-${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe}"
if [ "${1:-}" = inner ]; then
  mono "$runner" bin/Tests.dll -noshadow -parallel none -notrait Process=Own && a=0 || a=$?
  mono "$runner" bin/Tests.dll -noshadow -parallel none -trait Process=Own && b=0 ||
    { echo "RETRY"; mono "$runner" bin/Tests.dll -noshadow -parallel none -trait Process=Own && b=0 || b=$?; }
  exit $((a | b))
fi
dotnet build PowerDesk.sln -nologo -v quiet
export MONO_IOMAP=all XDG_CONFIG_HOME="$(mktemp -d)" HOME="$(mktemp -d)"
set +e
xvfb-run -a -s "-screen 0 1024x768x24" bash "$0" inner | tee /tmp/xunit.out
rc=${PIPESTATUS[0]}
set -e
# The closing line counts each run once; a retried run counts only its last try.
awk '/xUnit.net Console Runner/ { lt = lf = 0 }
     /Total:/ { gsub(",", ""); lt = lf = 0; for (i = 1; i <= NF; i++) { if ($i == "Total:") lt = $(i+1); if ($i == "Failed:" || $i == "Errors:") lf += $(i+1) } t += lt; f += lf }
     /^RETRY/ { t -= lt; f -= lf }
     END { print t - f " passed, " f " failed" }' /tmp/xunit.out
exit $rc
