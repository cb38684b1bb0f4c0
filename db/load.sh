#!/bin/bash
# Creates the database tadb and its user ta on localhost, and loads DAL/sql/ in name order.
set -euo pipefail
cd "$(dirname "$0")/.."
mysql -e "DROP DATABASE IF EXISTS tadb; CREATE DATABASE tadb; CREATE USER IF NOT EXISTS 'ta'@'localhost' IDENTIFIED BY 'ta'; GRANT ALL ON tadb.* TO 'ta'@'localhost'; GRANT SELECT ON mysql.proc TO 'ta'@'localhost'; SET GLOBAL log_bin_trust_function_creators = 1;"
for f in DAL/sql/*.sql; do mysql tadb < "$f"; done
