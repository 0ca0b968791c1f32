#!/usr/bin/env bash
# Starts the database stand-in: MariaDB in ORACLE mode on 127.0.0.1:${DB_PORT:-3407}, its data in
# .mariadb/ (made anew each time), with the database VALRETIX, the user reportlib and db/schema.sql
# and db/seed.sql loaded. Stops a server that an earlier run of this script left.
set -euo pipefail
cd "$(dirname "$0")/.."
port=${DB_PORT:-3407}
data=$PWD/.mariadb
if [ -f "$data/mysqld.pid" ]; then
  kill "$(cat "$data/mysqld.pid")" 2>/dev/null || true
  for _ in $(seq 50); do [ -e "$data/mysqld.sock" ] || break; sleep 0.2; done
fi
rm -rf "$data" && mkdir -p "$data"
mariadb-install-db --no-defaults --user=root --datadir="$data/data" --auth-root-authentication-method=socket >"$data/install.log" 2>&1
mariadbd --no-defaults --user=root --datadir="$data/data" --socket="$data/mysqld.sock" --pid-file="$data/mysqld.pid" \
  --bind-address=127.0.0.1 --port="$port" --skip-log-bin --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
  --sql-mode=ORACLE,EMPTY_STRING_IS_NULL,NO_BACKSLASH_ESCAPES --lower-case-table-names=1 >"$data/server.log" 2>&1 &
for _ in $(seq 100); do mariadb-admin --no-defaults --socket="$data/mysqld.sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.2; done
sql() { mariadb --no-defaults --socket="$data/mysqld.sock" -uroot --default-character-set=utf8mb4 "$@"; }
sql -e "CREATE DATABASE VALRETIX; CREATE DATABASE PKG_ReportInfoBySum;
  CREATE USER 'reportlib'@'127.0.0.1' IDENTIFIED BY 'reportlib'; GRANT ALL ON *.* TO 'reportlib'@'127.0.0.1';"
sql VALRETIX < db/schema.sql
sql VALRETIX < db/seed.sql
echo "MariaDB stand-in on 127.0.0.1:$port"
