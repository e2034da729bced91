#!/bin/sh
# Installs the Debian packages that build, serve and test the site (STACK: Mono, its FastCGI host, nginx, SQLite).
set -e
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light sqlite3 curl
