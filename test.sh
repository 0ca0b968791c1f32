#!/usr/bin/env bash
# Builds and runs all tests on a clean checkout: installs Mono and MariaDB from Debian when they are
# missing, starts the database stand-in (db/start.sh), then runs the xunit tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-complete)
[ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
export LANG=zh_CN.UTF-8 MONO_IOMAP=all DOTNET_CLI_UI_LANGUAGE=en DOTNET_NOLOGO=1
bash db/start.sh
dotnet test tests/ReportLib.Tests "$@"
