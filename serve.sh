#!/usr/bin/env bash
# Serves a site folder through Debian's nginx and fastcgi-mono-server4 on 127.0.0.1:PORT,
# waits until it answers, then runs COMMAND, or waits for Enter or the end of input, and stops
# both again. Usage: ./serve.sh SITE PORT [COMMAND ...]
set -eu
site=$(cd "$1" && pwd)
port=$2
shift 2
if curl -s -o /dev/null "http://127.0.0.1:$port/"; then
	echo "port $port is in use" >&2
	exit 1
fi
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
cat > "$run/nginx.conf" <<EOF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run/body;
	fastcgi_temp_path $run/fastcgi;
	proxy_temp_path $run/proxy;
	scgi_temp_path $run/scgi;
	uwsgi_temp_path $run/uwsgi;
	server {
		listen 127.0.0.1:$port;
		root $site;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$((port + 1000));
		}
	}
}
EOF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:$((port + 1000)) > "$run/mono.log" 2>&1 &
nginx -c "$run/nginx.conf" &
for i in $(seq 120); do
	code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/" || true)
	case "$code" in 000|502) sleep 1;; *) break;; esac
done
echo "serving $site at http://127.0.0.1:$port/"
if [ $# -gt 0 ]; then
	"$@"
else
	read -r _ || true
fi
