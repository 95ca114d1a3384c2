#!/usr/bin/env bash
# Builds the API and serves it on http://127.0.0.1:8080/ through nginx and Mono's FastCGI host, with the
# SQL Server stand-in on 127.0.0.1:1433, until stopped.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
python3 stubs/sqlserver.py 1433 src/App_Data/Schema.sql &
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 &
nginx -p "$run" -c "$PWD/nginx.conf" &
wait
