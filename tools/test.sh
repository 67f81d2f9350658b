#!/usr/bin/env bash
# Builds everything and runs all tests under Mono with the xUnit console runner, on an Xvfb
# display for the window tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash tools/install.sh
dotnet build LonToolkit.sln -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
xvfb-run -a mono "$runner" tests/*/bin/Debug/net48/*.Tests.dll -noshadow | tee /tmp/lon-tests.log || status=$?
# The runner's summary as one plain line.
awk '/Total: /{gsub(",","");for(i=1;i<=NF;i++){if($i=="Total:")t+=$(i+1);if($i=="Failed:")f+=$(i+1);if($i=="Errors:")e+=$(i+1);if($i=="Skipped:")s+=$(i+1)}}
     END{printf "%d passed, %d failed", t-f-s, f+e; if(s) printf ", %d skipped", s; print ""}' /tmp/lon-tests.log
exit $status
