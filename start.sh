#!/usr/bin/env bash
# Serves the site (EVTAVIA, built by `dotnet build EVTAVIA.slnx`) on http://127.0.0.1:PORT/
# through fastcgi-mono-server4 behind nginx. Usage: ./start.sh [PORT]   (default 8080; stop with Ctrl-C)
set -euo pipefail
PORT="${1:-8080}"
FCGI=$((PORT + 1000))
ROOT="$(cd "$(dirname "$0")" && pwd)"
WEB="$ROOT/EVTAVIA"
RUN="$ROOT/.run/$PORT"
rm -rf "$RUN" && mkdir -p "$RUN/tmp" "$RUN/nginx"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 64; }
http {
  access_log $RUN/nginx/access.log;
  client_body_temp_path $RUN/nginx/body;
  fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy;
  uwsgi_temp_path $RUN/nginx/uwsgi;
  scgi_temp_path $RUN/nginx/scgi;
  client_max_body_size 100m;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
cd "$WEB"
TMPDIR="$RUN/tmp" MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI \
  > "$RUN/fastcgi.log" 2>&1 &
FPID=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NPID=$!
trap 'kill $NPID $FPID 2>/dev/null; wait 2>/dev/null' EXIT INT TERM
echo "serving http://127.0.0.1:$PORT/ (nginx $NPID, fastcgi-mono-server4 $FPID; logs in $RUN)"
wait
