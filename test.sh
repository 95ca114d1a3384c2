#!/usr/bin/env bash
# Builds the API and its tests and runs them against the SQL Server stand-in, started here and stopped after.
set -euo pipefail
cd "$(dirname "$0")"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
python3 stubs/sqlserver.py 14331 src/App_Data/Schema.sql tests/TestData.sql &
dotnet test tests
