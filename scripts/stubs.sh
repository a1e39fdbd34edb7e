#!/usr/bin/env bash
# Builds and starts in the background the stand-ins of stubs/ on 127.0.0.1: the invoice API on $STUBS_NOTAS_PORT (5081)
# and the IBPT tax API on $STUBS_IBPT_PORT (5082). Writes the pid to $STUBS_PID_FILE (default /tmp/welra-stubs.pid,
# log beside it) and waits until both answer. Does nothing when they answer already.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
export STUBS_NOTAS_PORT=${STUBS_NOTAS_PORT:-5081} STUBS_IBPT_PORT=${STUBS_IBPT_PORT:-5082}
pidfile=${STUBS_PID_FILE:-/tmp/welra-stubs.pid}
log=${pidfile%.pid}.log

answers() { # any HTTP answer (401 here, since no key/token is sent) means the port is served
  [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$STUBS_NOTAS_PORT/nfse/0" || true)" != 000 ] &&
  [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$STUBS_IBPT_PORT/api/v1/servicos/" || true)" != 000 ]
}
answers && exit 0

dotnet build "$root/stubs/Stubs.csproj" -c Release -nologo -v q
nohup dotnet "$root/stubs/bin/Release/net10.0/Stubs.dll" >"$log" 2>&1 </dev/null &
echo $! >"$pidfile"
for _ in $(seq 60); do
  answers && exit 0
  kill -0 "$(cat "$pidfile")" 2>/dev/null || { cat "$log" >&2; exit 1; }
  sleep 0.5
done
echo "stubs: no answer on ports $STUBS_NOTAS_PORT/$STUBS_IBPT_PORT, see $log" >&2
exit 1
