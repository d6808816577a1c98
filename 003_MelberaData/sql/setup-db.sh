#!/usr/bin/env bash
# Instala y arranca MariaDB si hace falta, y (re)crea la base con tablas, procedimientos y datos de referencia.
# Uso (como root): setup-db.sh [database]   (por defecto: melbera; usuario melbera / melbera)
set -euo pipefail
DB="${1:-melbera}"
DIR="$(cd "$(dirname "$0")" && pwd)"

if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update -qq >/dev/null
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null 2>&1 || true
    if ! mariadb-admin ping >/dev/null 2>&1; then
        mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
        (mysqld_safe >/dev/null 2>&1 &)
    fi
    for _ in $(seq 1 60); do
        mariadb-admin ping >/dev/null 2>&1 && break
        sleep 1
    done
    mariadb-admin ping >/dev/null
fi

mariadb <<SQL
DROP DATABASE IF EXISTS \`$DB\`;
CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'melbera'@'localhost' IDENTIFIED BY 'melbera';
CREATE USER IF NOT EXISTS 'melbera'@'%' IDENTIFIED BY 'melbera';
GRANT ALL ON \`$DB\`.* TO 'melbera'@'localhost';
GRANT ALL ON \`$DB\`.* TO 'melbera'@'%';
SQL

load() { mariadb --default-character-set=utf8mb4 "$DB" < "$1" || { echo "setup-db: error in $1" >&2; exit 1; }; }
load "$DIR/tables.sql"
for f in $(ls "$DIR"/procedures/*.sql 2>/dev/null | LC_ALL=C sort); do load "$f"; done
load "$DIR/seed.sql"
echo "setup-db: database $DB ready"
