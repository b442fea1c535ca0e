#!/usr/bin/env bash
# Builds the library and its tests, then runs the tests under mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Pdf.Tests/Pdf.Tests.csproj -c Release
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net452*' | head -n 1)
cd tests/Pdf.Tests/bin/Release/net48
mono "$runner" Pdf.Tests.dll -noshadow
