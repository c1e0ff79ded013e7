#!/usr/bin/env bash
# Starts or stops the example site: fastcgi-mono-server4 behind nginx, both on 127.0.0.1.
#   bash examples/web/run-site.sh start [HTTP_PORT] [FASTCGI_PORT]   (defaults 18080 and 19000)
#   bash examples/web/run-site.sh stop
# Process ids and the generated nginx configuration go into examples/web/run/.
set -euo pipefail
site="$(cd "$(dirname "$0")" && pwd)"
run="$site/run"
case "${1:-}" in
  start)
    http="${2:-18080}"; fastcgi="${3:-19000}"
    mkdir -p "$run"
    cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  server {
    listen 127.0.0.1:$http;
    root $site;
    index Default.aspx;
    location / {
      fastcgi_index Default.aspx;
      fastcgi_pass 127.0.0.1:$fastcgi;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
    fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fastcgi > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -c "$run/nginx.conf"
    for i in $(seq 1 60); do
      if curl -sf -o /dev/null "http://127.0.0.1:$http/Default.aspx"; then
        echo "Example site at http://127.0.0.1:$http/Default.aspx"; exit 0
      fi
      sleep 1
    done
    echo "The example site did not answer; see $run/" >&2; exit 1
    ;;
  stop)
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" || true
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" || true
    rm -f "$run/nginx.pid" "$run/fastcgi.pid"
    ;;
  *) echo "usage: $0 start [HTTP_PORT] [FASTCGI_PORT] | stop" >&2; exit 2 ;;
esac
