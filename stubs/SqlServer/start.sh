#!/usr/bin/env bash
# Stand-in for Microsoft SQL Server: builds and starts it in the background on 127.0.0.1:<port> (default 14330),
# creates the database DRIVE from database/schema.sql when it is missing, and writes the registry settings
# (~/.mono/registry) that point the programs at 127.0.0.1,<port> with SQL Server authentication.
# Usage: stubs/SqlServer/start.sh [port]      env: SQLSERVER_DATA (data folder), SQLSERVER_USER, SQLSERVER_PASSWORD
set -euo pipefail
PORT="${1:-${SQLSERVER_PORT:-14330}}"
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
DATA="${SQLSERVER_DATA:-$HERE/bin/data}"
OUT="$HERE/bin/server"
mkdir -p "$DATA" "$OUT"

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; }

dotnet build "$HERE/SqlServer.csproj" -c Release -o "$OUT" -nologo -v q
if ! listening; then
  nohup dotnet "$OUT/SqlServer.dll" "$PORT" "$DATA" > "$HERE/bin/server-$PORT.log" 2>&1 < /dev/null &
  echo $! > "$HERE/bin/server-$PORT.pid"
  for _ in $(seq 1 120); do listening && break; sleep 0.5; done
  listening || { echo "SQL Server stand-in did not start; see $HERE/bin/server-$PORT.log" >&2; exit 1; }
fi
echo "SQL Server stand-in listening on 127.0.0.1:$PORT (data in $DATA)"

if [ -f "$ROOT/database/schema.sql" ]; then
  dotnet "$OUT/SqlServer.dll" create "$DATA" DRIVE "$ROOT/database/schema.sql"
fi

mcs -nologo -out:"$HERE/bin/Settings.exe" "$HERE/registry/Settings.cs" "$ROOT/RelateAdmin/src/RelateAdmin/EncryptionHelper.cs"
mono "$HERE/bin/Settings.exe" "127.0.0.1,$PORT" DRIVE "${SQLSERVER_USER:-sa}" "${SQLSERVER_PASSWORD:-relate}"
echo "registry settings written for 127.0.0.1,$PORT database DRIVE"
