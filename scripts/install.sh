#!/bin/bash
# Installs what the site needs: Debian packages (Mono, its FastCGI server, nginx, PostgreSQL 15,
# Chromium) and the npm front-end libraries (package.json). Idempotent; runs as root.
set -e
cd "$(dirname "$0")/.."

PKGS="mono-complete mono-fastcgi-server4 nginx-light postgresql chromium"
missing=
for p in $PKGS; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q 'ok installed' || missing=1
done
if [ -n "$missing" ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update
    apt-get install -y $PKGS
fi

npm install --no-audit --no-fund
