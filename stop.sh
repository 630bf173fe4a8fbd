#!/bin/sh
# Stops what start.sh started on the port given (default 8080).
RUN=$(cd "$(dirname "$0")" && pwd)/.run/${1:-8080}
[ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null
for p in mono smtp; do [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null; rm -f "$RUN/$p.pid"; done
true
