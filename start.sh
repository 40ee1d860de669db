#!/bin/bash
# The start: the web clock's replacement on loopback (stubs/WebClock) and the host beside it,
# with http_proxy pointing at the replacement; the replacement ends when the host ends.
# Options go on to the host: --android, --seed N, --data DIR.
set -e
cd "$(dirname "$0")"
dotnet build Game.sln --nologo -v q -clp:ErrorsOnly >&2
port=${WEBCLOCK_PORT:-18080}
dotnet stubs/WebClock/bin/Debug/net10.0/WebClock.dll "$port" >&2 &
clock=$!
trap 'kill $clock 2>/dev/null' EXIT
for i in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 0.1
done
http_proxy="http://127.0.0.1:$port" dotnet host/bin/Debug/net10.0/Host.dll "$@"
