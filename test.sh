#!/usr/bin/env bash
# Builds the API and its tests and runs them.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test tests
