#!/bin/sh
# Starts the CRM: PostgreSQL, its database, the SMTP catcher, fastcgi-mono-server4 and nginx, then prints the login URL.
# PORT (default 8080) and DB (default crm) may be set; another DB runs from a copy of the site whose Web.config names it.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${PORT:-8080}
DB=${DB:-crm}
FCGI=$((PORT + 1000))
MAILPORT=2525
RUN=$ROOT/.run/$PORT
mkdir -p "$RUN/mail"
pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
psql_admin() { su postgres -c "psql -q -tA -c \"$1\""; }
[ "$(psql_admin "select 1 from pg_roles where rolname='crm'")" = 1 ] || psql_admin "create role crm login password 'crm'"
if [ "$(psql_admin "select 1 from pg_database where datname='$DB'")" != 1 ]; then
    psql_admin "create database $DB owner crm"
    PGPASSWORD=crm psql -q -h 127.0.0.1 -U crm -d "$DB" -v ON_ERROR_STOP=1 -f src/CRM.DataAccess/schema.sql >/dev/null
fi
[ -n "$NOBUILD" ] || dotnet build src/Web/Web.csproj -nologo -v q >/dev/null
SITE=$ROOT/src/Web
if [ "$DB" != crm ] || [ "$PORT" != 8080 ]; then
    SITE=$RUN/site
    MAILPORT=$((PORT + 2000))
    rm -rf "$SITE" && cp -r "$ROOT/src/Web" "$SITE"
    sed -i "s/Database=crm;/Database=$DB;/; s/port=\"2525\"/port=\"$MAILPORT\"/" "$SITE/Web.config"
fi
mkdir -p "$SITE/UserImages" "$SITE/ProductImages"
sh "$ROOT/stop.sh" "$PORT" 2>/dev/null || true
nohup python3 "$ROOT/stubs/smtp/smtp_catcher.py" "$MAILPORT" "$RUN/mail" >"$RUN/smtp.log" 2>&1 &
echo $! > "$RUN/smtp.pid"
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI >"$RUN/mono.log" 2>&1 &
echo $! > "$RUN/mono.pid"
sed "s|@RUN@|$RUN|g; s|@PORT@|$PORT|g; s|@SITE@|$SITE|g; s|@FCGI@|$FCGI|g" deploy/nginx.conf > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf"
for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:$PORT/Account/Login.aspx" && break; sleep 1; done
echo "CRM: http://127.0.0.1:$PORT/Account/Login.aspx (mail received goes to $RUN/mail)"
