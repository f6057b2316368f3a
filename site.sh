#!/bin/bash
# Builds the site and its stand-ins, and starts them: ./site.sh start (serve until Ctrl-C) or ./site.sh test.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
dotnet build Site.csproj -nologo -v q
dotnet build stubs/sqlserver -nologo -v q -o stubs/sqlserver/bin/out
[ "$1" = test ] && rm -rf data
mkdir -p data host/tmp web/html
pids=()
stop() { kill "${pids[@]}" 2>/dev/null || true; nginx -p "$ROOT/host/" -c nginx.conf -s stop 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT
dotnet stubs/sqlserver/bin/out/sqlserver.dll --db data/site.db --schema db/schema.sql > host/sqlserver.log 2>&1 & pids+=($!)
LANG=C.UTF-8 MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:9000 > host/fastcgi.log 2>&1 & pids+=($!)
nginx -p "$ROOT/host/" -c nginx.conf > host/nginx.log 2>&1 & pids+=($!)
for i in $(seq 60); do curl -s -o /dev/null http://localhost/admin/login.aspx && break; sleep 1; done
if [ "$1" = test ]; then
  # Mono's FastCGI server now and then drops a request (ThreadStateException in the host): failed tests run once more.
  dotnet test tests -nologo 2>&1 | tee host/test.log; rc=${PIPESTATUS[0]}
  failed=$(grep -oP '^\s+Failed \K[\w.]+' host/test.log | sort -u | sed 's/^/FullyQualifiedName~/' | paste -sd'|')
  if [ $rc != 0 ] && [ -n "$failed" ]; then rc=0; dotnet test tests -nologo --no-build --filter "$failed" || rc=$?; fi
  exit $rc
else
  echo "Site at http://localhost/ (admin: http://localhost/admin/login.aspx). Ctrl-C stops it."
  wait
fi
