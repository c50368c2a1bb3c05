#!/bin/bash
# Stops what start.sh began for this checkout: nginx and the mono server (by the ids recorded in
# $RUN_DIR) and the PostgreSQL cluster at $PG_DATA.
REPO=$(cd "$(dirname "$0")/.." && pwd)
WEB_PORT=${WEB_PORT:-8080}
PG_PORT=${PG_PORT:-5433}
PG_DATA=${PG_DATA:-/var/lib/postgresql/transport-$PG_PORT}
RUN_DIR=${RUN_DIR:-/tmp/transport-run-$WEB_PORT}

alive() { local p; p=$(cat "$1" 2>/dev/null) && grep -qa "$2" "/proc/$p/cmdline" 2>/dev/null; }
as_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }

if alive "$RUN_DIR/nginx.pid" nginx; then
    kill -QUIT "$(cat "$RUN_DIR/nginx.pid")"
    for i in $(seq 50); do alive "$RUN_DIR/nginx.pid" nginx || break; sleep 0.2; done
fi
rm -f "$RUN_DIR/nginx.pid"

if alive "$RUN_DIR/mono.pid" fastcgi-mono-server4; then
    pid=$(cat "$RUN_DIR/mono.pid")
    kill -TERM -- "-$pid" 2>/dev/null
    for i in $(seq 50); do kill -0 -- "-$pid" 2>/dev/null || break; sleep 0.2; done
    kill -KILL -- "-$pid" 2>/dev/null
fi
rm -f "$RUN_DIR/mono.pid"

if [ -s "$PG_DATA/postmaster.pid" ]; then
    as_pg /usr/lib/postgresql/15/bin/pg_ctl stop -D "$PG_DATA" -m fast -w >/dev/null
fi
rm -f "$RUN_DIR/postgres.pid"
exit 0
