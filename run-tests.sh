#!/usr/bin/env bash
# Builds everything and runs the xunit tests under Mono and Xvfb; fails when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DiagnosticParameterWindow.slnx -c Release -nologo -v q
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/DiagnosticParameterWindow.Tests/bin/Release/net48/DiagnosticParameterWindow.Tests.dll -noappdomain -parallel none
