#!/bin/bash
# Starts the game drive in this terminal against MariaDB on this machine:
# installs and starts MariaDB if missing, loads database/gamelogin.sql, creates the game's user.
set -e
cd "$(dirname "$0")"
command -v mariadbd >/dev/null || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server; }
mariadb -e 'SELECT 1' >/dev/null 2>&1 || service mariadb start
mariadb < database/gamelogin.sql
mariadb -e "CREATE USER IF NOT EXISTS 'drive'@'localhost' IDENTIFIED BY 'drive'; GRANT ALL ON gamelogin.* TO 'drive'@'localhost';"
export DRIVE_DB_HOST=${DRIVE_DB_HOST:-127.0.0.1} DRIVE_DB_USER=${DRIVE_DB_USER:-drive} DRIVE_DB_PASSWORD=${DRIVE_DB_PASSWORD:-drive}
exec dotnet run --project drive.csproj
