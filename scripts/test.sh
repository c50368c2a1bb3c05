#!/bin/bash
# Builds the site, starts it on a fresh database (RESET_DB=1), runs tests/Transport.Tests against
# it and always stops what it started. Exits with the tests' result.
set -e
cd "$(dirname "$0")/.."
export WEB_PORT=${WEB_PORT:-8080}

dotnet build Transport.csproj
bash scripts/stop.sh
trap 'bash scripts/stop.sh' EXIT
RESET_DB=1 bash scripts/start.sh
TRANSPORT_URL="http://127.0.0.1:$WEB_PORT/" dotnet test tests/Transport.Tests
