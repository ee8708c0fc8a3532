#!/usr/bin/env bash
# Installs what pridator needs (Debian packages; NuGet packages restore with the build), builds and starts the site
# (start.sh), then builds the tests and runs them with xunit's console runner under Mono.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
need=""
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server openssl curl; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends $need
fi
"$root/start.sh"
dotnet build "$root/tests/pridator.Tests.csproj" -nologo -v quiet
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')
mono "$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" "$root/tests/bin/pridator.Tests.dll"
