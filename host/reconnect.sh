#!/usr/bin/env bash
# The server lost and back: the game server stand-in runs, alice logs in, the server process is stopped
# (as a crash would), then started again. Alice's phone reads the commands as they come; between two commands it
# runs no frames, so each sleep here only has to outlast the waits sent before it. Prints alice's screens, cut to
# the overlay, the toast and her name. Run it from the repository's root: flock /tmp/billiards-ports.lock host/reconnect.sh
set -eu
dotnet build -v q -nologo stubs/GameServer >/dev/null && dotnet build -v q -nologo host >/dev/null
dir=$(mktemp -d)
mkfifo "$dir/in"
exec 3<>"$dir/in"
server() { dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll <"$dir/in" 2>>"$dir/server.log" & pid=$!; sleep 2; }
server
{
    echo "wait 5"; echo "screen"; sleep 9
    kill "$pid"; sleep 1; echo "# server stopped" >&2
    for i in 1 2 3 4 5 6 7 8 9 10 11; do echo "wait 2"; echo "screen"; sleep 2.5; done
    server; echo "# server started again" >&2
    for i in 1 2 3 4 5 6 7 8 9 10 11 12; do echo "wait 2"; echo "screen"; sleep 2.5; done
    echo "quit"
    kill "$pid"
} | dotnet host/bin/Debug/net10.0/host.dll --user alice@t1 --data "$dir/a" 2>/dev/null \
  | grep -E "toastUI|disConnectLogo/Desc|Title_Bg/UserName"
