#!/usr/bin/env bash
# Builds the API and its tests and runs them against the SQL Server stand-in and OpenLDAP's slapd,
# started here and stopped after.
set -euo pipefail
cd "$(dirname "$0")"
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
python3 stubs/sqlserver.py 14331 src/App_Data/Schema.sql tests/TestData.sql &
sed "s|DIRECTORY|$run|" tests/slapd.conf > "$run/slapd.conf"
slapadd -q -f "$run/slapd.conf" -l tests/users.ldif
slapd -f "$run/slapd.conf" -h ldap://127.0.0.1:389/ -d 0 &
dotnet test tests
