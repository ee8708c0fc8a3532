#!/usr/bin/env bash
# Starts pridator on https://localhost/ and http://localhost/ (127.0.0.1): builds the site, starts MariaDB with the
# database, its user and the schema, the SMTP stand-in on 127.0.0.1:2525 (Python's DebuggingServer, which prints each
# mail to $run/smtp.log), and fastcgi-mono-server4 behind nginx with a self-signed certificate made here.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run=${PRIDATOR_RUN:-/tmp/pridator}
mkdir -p "$run"

dotnet build "$root/src/pridator.csproj" -nologo -v quiet

service mariadb start >/dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS pridator;
  CREATE USER IF NOT EXISTS 'pridator'@'localhost' IDENTIFIED BY 'pridator';
  CREATE USER IF NOT EXISTS 'pridator'@'127.0.0.1' IDENTIFIED BY 'pridator';
  GRANT ALL ON pridator.* TO 'pridator'@'localhost', 'pridator'@'127.0.0.1';"
mysql pridator < "$root/src/App_Data/pridator.sql"

for p in smtp fastcgi nginx; do
  [ -f "$run/$p.pid" ] && kill "$(cat "$run/$p.pid")" 2>/dev/null || true
done
service nginx stop >/dev/null 2>&1 || true
sleep 1

[ -f "$run/cert.pem" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj /CN=localhost \
  -keyout "$run/key.pem" -out "$run/cert.pem" 2>/dev/null
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:80;
    listen 127.0.0.1:443 ssl;
    ssl_certificate $run/cert.pem;
    ssl_certificate_key $run/key.pem;
    root $root/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF

setsid nohup python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > "$run/smtp.log" 2>&1 &
echo $! > "$run/smtp.pid"
setsid nohup fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf"

for i in $(seq 120); do
  curl -skf -o /dev/null https://localhost/login.aspx && break
  sleep 1
done
echo "pridator is serving https://localhost/login.aspx and https://localhost/admin/emplogin.aspx"
