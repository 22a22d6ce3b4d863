#!/usr/bin/env bash
# Builds the library and runs its tests on a throwaway PostgreSQL 15 server on loopback (run as root).
set -euo pipefail
cd "$(dirname "$0")/.."
bin=/usr/lib/postgresql/15/bin
if [ ! -x "$bin/postgres" ]; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
data=$(mktemp -d)
port=55432
chown postgres "$data"
runuser -u postgres -- "$bin/initdb" -D "$data" -A trust -U postgres >/dev/null
runuser -u postgres -- "$bin/pg_ctl" -D "$data" -l "$data/log" -w \
    -o "-c listen_addresses=127.0.0.1 -p $port -k $data" start >/dev/null
trap 'runuser -u postgres -- "$bin/pg_ctl" -D "$data" -m fast -w stop >/dev/null; rm -rf "$data"' EXIT
"$bin/psql" -h 127.0.0.1 -p "$port" -U postgres -d postgres -q -v ON_ERROR_STOP=1 -f src/Schema/mbiz.sql
export MOTODB_POSTGRES="Host=127.0.0.1;Port=$port;Username=postgres;Database=postgres;Search Path=mbiz"
dotnet test tests
