#!/usr/bin/env bash
# Builds everything and runs the xunit tests under Mono and Xvfb; fails when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DiagnosticParameterWindow.slnx -c Release -nologo -v q
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
log=$(mktemp)
status=0
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/DiagnosticParameterWindow.Tests/bin/Release/net48/DiagnosticParameterWindow.Tests.dll \
  -noappdomain -parallel none 2>&1 | tee "$log" || status=$?
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -n 1 || true)
rm -f "$log"
[ -n "$summary" ] || { echo "tests: no summary from the runner"; exit 1; }
read -r total errors failed skipped <<<"$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
echo "tests: $((total - failed - errors - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$status" -eq 0 ] && [ "$((failed + errors))" -eq 0 ]
