#!/bin/bash
# Starts, for this checkout: PostgreSQL 15 (127.0.0.1:$PG_PORT, cluster at $PG_DATA),
# fastcgi-mono-server4 (127.0.0.1:$FCGI_PORT, application / = src/) and nginx (127.0.0.1:$WEB_PORT,
# config, pids and logs in $RUN_DIR). Whatever already runs is left as it is.
# The database is loaded (stubs/sqlserver/*.sql, db/schema.sql, db/seed.sql) only when it is
# created here; RESET_DB=1 (used by test.sh) drops it first.
set -e
REPO=$(cd "$(dirname "$0")/.." && pwd)
WEB_PORT=${WEB_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
PG_PORT=${PG_PORT:-5433}
PG_DATA=${PG_DATA:-/var/lib/postgresql/transport-$PG_PORT}
RUN_DIR=${RUN_DIR:-/tmp/transport-run-$WEB_PORT}
PGBIN=/usr/lib/postgresql/15/bin
mkdir -p "$RUN_DIR" "$REPO/src/TempPhotos" "$REPO/src/TransportDocs"

# alive PIDFILE WORD: the recorded process runs and its command line has WORD
alive() { local p; p=$(cat "$1" 2>/dev/null) && grep -qa "$2" "/proc/$p/cmdline" 2>/dev/null; }
# taken PORT: fail when something else already listens on the port
taken() { if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then echo "start.sh: port $1 is in use" >&2; exit 1; fi; }
# initdb and pg_ctl refuse root: run them as postgres
as_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }
pg_admin() { as_pg "$PGBIN/psql" -h "$PG_DATA" -p "$PG_PORT" -U postgres -d postgres -qAtX -v ON_ERROR_STOP=1 -c "$1"; }
logs() {
    for f in "$RUN_DIR"/*.log "$RUN_DIR/mono.out" "$PG_DATA/postgres.log"; do
        [ -f "$f" ] && { echo "==> $f"; tail -n 40 "$f"; }
    done
    return 0
}

# every port that a part to be started here needs must be free
alive "$RUN_DIR/mono.pid" fastcgi-mono-server4 || taken "$FCGI_PORT"
alive "$RUN_DIR/nginx.pid" nginx || taken "$WEB_PORT"
[ -s "$PG_DATA/postmaster.pid" ] && as_pg "$PGBIN/pg_ctl" status -D "$PG_DATA" >/dev/null || taken "$PG_PORT"

# (a) PostgreSQL
if [ ! -s "$PG_DATA/PG_VERSION" ]; then
    mkdir -p "$PG_DATA"
    [ "$(id -u)" = 0 ] && chown postgres:postgres "$PG_DATA"
    as_pg "$PGBIN/initdb" -D "$PG_DATA" -U postgres -E UTF8 --locale=C.UTF-8 \
        --auth-local=trust --auth-host=scram-sha-256 >"$RUN_DIR/initdb.log"
fi
if ! as_pg "$PGBIN/pg_ctl" status -D "$PG_DATA" >/dev/null; then
    as_pg "$PGBIN/pg_ctl" start -D "$PG_DATA" -w -t 60 -l "$PG_DATA/postgres.log" \
        -o "-p $PG_PORT -c listen_addresses=127.0.0.1 -k $PG_DATA" >/dev/null || { logs; exit 1; }
fi
head -n 1 "$PG_DATA/postmaster.pid" >"$RUN_DIR/postgres.pid"
[ "$(pg_admin "select 1 from pg_roles where rolname = 'transport'")" = 1 ] ||
    pg_admin "create role transport login password 'transport'"
[ -n "$RESET_DB" ] && pg_admin "drop database if exists transport with (force)"
if [ "$(pg_admin "select 1 from pg_database where datname = 'transport'")" != 1 ]; then
    pg_admin "create database transport owner transport"
    if [ -f "$REPO/db/schema.sql" ]; then
        for f in "$REPO"/stubs/sqlserver/*.sql "$REPO/db/schema.sql" "$REPO/db/seed.sql"; do
            [ -f "$f" ] || continue
            echo "loading $f"
            PGPASSWORD=transport PGOPTIONS="-c client_min_messages=warning" \
                psql -h 127.0.0.1 -p "$PG_PORT" -U transport -d transport -qX -v ON_ERROR_STOP=1 -f "$f" >/dev/null ||
                { pg_admin "drop database transport"; echo "start.sh: loading $f failed" >&2; exit 1; }
        done
    fi
fi

# (b) fastcgi-mono-server4, in its own process group (stop.sh ends the group)
if ! alive "$RUN_DIR/mono.pid" fastcgi-mono-server4; then
    rm -rf "$RUN_DIR/tmp" && mkdir -p "$RUN_DIR/tmp"
    (cd "$REPO/src" && MONO_IOMAP=all TMPDIR="$RUN_DIR/tmp" exec setsid fastcgi-mono-server4 \
        --applications="/:$REPO/src" --socket="tcp:127.0.0.1:$FCGI_PORT" \
        --logfile="$RUN_DIR/fastcgi.log" --loglevels=Standard \
        </dev/null >"$RUN_DIR/mono.out" 2>&1) &
    echo $! >"$RUN_DIR/mono.pid"
fi

# (c) nginx with its own config
if ! alive "$RUN_DIR/nginx.pid" nginx; then
    user=; [ "$(id -u)" = 0 ] && user="user root;"
    sed -e "s|@USER@|$user|; s|@RUN_DIR@|$RUN_DIR|g; s|@WEB_PORT@|$WEB_PORT|g" \
        -e "s|@FCGI_PORT@|$FCGI_PORT|g; s|@SRC@|$REPO/src|g; s|@REPO@|$REPO|g" \
        "$REPO/conf/nginx.conf.template" >"$RUN_DIR/nginx.conf"
    nginx -p "$RUN_DIR" -c "$RUN_DIR/nginx.conf" -e "$RUN_DIR/nginx-error.log" || { logs; exit 1; }
fi

# wait until the site answers through nginx (502/504: the mono server is not up yet)
for i in $(seq "${START_TIMEOUT:-180}"); do
    code=$(curl -s -o /dev/null -w '%{http_code}' --max-time 120 "http://127.0.0.1:$WEB_PORT/" || true)
    case "$code" in 000|502|504) ;; *) echo "site up: http://127.0.0.1:$WEB_PORT/ ($code)"; exit 0 ;; esac
    kill -0 "$(cat "$RUN_DIR/mono.pid")" 2>/dev/null || break
    sleep 1
done
echo "start.sh: the site did not answer on http://127.0.0.1:$WEB_PORT/" >&2
logs
exit 1
