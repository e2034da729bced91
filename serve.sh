#!/usr/bin/env bash
# Builds the site and serves it at http://127.0.0.1:PORT/ (default 8080), fastcgi-mono-server4 behind nginx, until stopped.
set -e
cd "$(dirname "$0")/src"
port=${1:-8080}
dotnet build -nologo -v q
[ -f App_Data/Database1.sqlite ] || sqlite3 App_Data/Database1.sqlite < App_Data/schema.sql
mkdir -p Files obj/nginx
cat > obj/nginx/nginx.conf <<CONF
daemon off;
pid nginx.pid;
events {}
http {
  access_log off;
  client_body_temp_path body;
  fastcgi_temp_path fastcgi;
  client_max_body_size 4m;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:$((port + 1)) & fcgi=$!
nginx -c nginx.conf -p obj/nginx/ & web=$!
trap 'kill $fcgi $web' EXIT
trap exit TERM INT
wait
