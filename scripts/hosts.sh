#!/usr/bin/env bash
# Starts the hosts that the program and its tests need on this machine:
# PostgreSQL 15 (the ERP database, reached over ODBC) with database and role "welra" and the schema of 002_WelraTia/db/;
# RabbitMQ (guest/guest on 127.0.0.1:5672); the stand-ins of stubs/ for the invoice and IBPT APIs (scripts/stubs.sh).
# Installs nothing: .ci/run (or the README) installs the Debian packages first.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)

# psqlODBC writes a log file per process unless the driver entry says CommLog=0.
if grep -q '^\[PostgreSQL Unicode\]' /etc/odbcinst.ini; then
  sed -i '/^\[PostgreSQL Unicode\]/,/^\[/ s/^CommLog=.*/CommLog=0/' /etc/odbcinst.ini
fi

pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='welra'\"" | grep -q 1 \
  || su postgres -c "psql -qc \"CREATE ROLE welra LOGIN PASSWORD 'welra'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='welra'\"" | grep -q 1 \
  || su postgres -c "psql -qc 'CREATE DATABASE welra OWNER welra'"
for f in "$root"/002_WelraTia/db/*.sql; do
  PGPASSWORD=welra PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U welra welra -v ON_ERROR_STOP=1 -f "$f"
done

rabbitmqctl -q status >/dev/null 2>&1 || service rabbitmq-server start >/dev/null
rabbitmqctl -q await_startup

bash "$root/scripts/stubs.sh"
