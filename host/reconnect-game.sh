#!/usr/bin/env bash
# Reconnect in game: two phones and the game server stand-in as processes. Run it from the repository's root:
#   flock /tmp/billiards-ports.lock host/reconnect-game.sh      (about two minutes)
# 1. Alice and bob play in the red-packet room (alice breaks). At 20 s the server gets "stop" (its ports and every
#    connection close as in a crash; users and games stay) and at 24 s "start": both phones show the overlay, log in
#    again and rejoin the game room; alice's table before the loss and after the rejoin.
# 2. A new server, a new game; at 12 s alice's phone process is killed. After absenceSeconds (config.json) the server
#    gives bob the game by her absence (his win screen); alice's phone started again shows the result she missed.
set -eu
dotnet build -v q -nologo stubs/GameServer >/dev/null && dotnet build -v q -nologo host >/dev/null
dir=$(mktemp -d)
mkfifo "$dir/in"
exec 3<>"$dir/in"
server() { dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll <"$dir/in" 2>>"$dir/server.log" & pid=$!; sleep 2; }
phone() { # user, script lines (one per argument); run in the background, the process is the phone's
    printf '%s\n' "${@:2}" >"$dir/$1.txt"
    exec dotnet host/bin/Debug/net10.0/host.dll --user "$1" --data "$dir/${1%@*}" --script "$dir/$1.txt" 2>/dev/null
}
show() { grep -E "toastUI|disConnectLogo/Desc|Ball[0-9]+|gameoverUI|otherUI/Break" || true; }
shot=("touch down 375 534" "touch move 380 540" "touch up 380 540" "click OnClick LookDown_Button" "click OnClick ReadHit_Button" "click OnClick Strike_Button")

server
phone bob@t2 "wait 5" "click homePageUI/HomePageOnClick HBGame_Button" "wait 45" "quit" >/dev/null & bob=$!
every=(); for i in $(seq 22); do every+=("wait 1" "screen"); done
phone alice@t1 "wait 4" "click homePageUI/HomePageOnClick HBGame_Button" "wait 3" "${shot[@]}" "wait 9" "screen" "wait 3" \
    "${every[@]}" "quit" >"$dir/alice1.out" & alice=$!
sleep 20; echo stop >&3; echo "# server stopped" >&2
sleep 4; echo start >&3; echo "# server started again" >&2
wait "$alice" "$bob"
echo "== 1. alice's screens every second from the loss (repeats left out)"
grep -v "^Ball" "$dir/alice1.out" | show | uniq
echo "== 1. alice's table before the loss | after the rejoin"
paste <(grep "^Ball" "$dir/alice1.out" | head -16) <(grep "^Ball" "$dir/alice1.out" | tail -16)
echo "== 1. the server's log: alice rejoins"
grep -E "alice (smartJoinReconnectRoom hb|smartServer get_db|smartRoomAttribute)" "$dir/server.log"
kill "$pid"

server
phone bob@t2 "wait 5" "click homePageUI/HomePageOnClick HBGame_Button" "wait 30" "screen" "quit" >"$dir/bob2.out" & bob=$!
phone alice@t1 "wait 4" "click homePageUI/HomePageOnClick HBGame_Button" "wait 60" >/dev/null & alice=$!
sleep 12; kill "$alice"; echo "# alice's phone stopped" >&2
sleep 20
(phone alice@t1 "wait 6" "screen" "quit" >"$dir/alice2.out")
wait "$bob"
echo "== 2. bob's screen (won by alice's absence)"; grep -v "^Ball" "$dir/bob2.out" | show
echo "== 2. alice's next login: the lose screen (gameoverUI/Fail has no text), the home page hidden"
echo "home page labels shown: $(grep -c homePageUI "$dir/alice2.out" || true)"
kill "$pid"
