#!/usr/bin/env bash
# Builds the viewer and its tests, then runs the tests under Mono (under Xvfb where there is no display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
if [ -n "${DISPLAY:-}" ]; then
    mono "$runner" tests/bin/Debug/net48/UNIPENviewer.Tests.dll
else
    xvfb-run -a mono "$runner" tests/bin/Debug/net48/UNIPENviewer.Tests.dll
fi
