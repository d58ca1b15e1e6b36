// Game server stand-in: friend PK rooms and the lobby's memory rooms.
// Friend PK: smartCreateRoom("friend_pk", mode) puts the owner alone in the room "friend_pk_<userCode>" (the number a
// friend types is the owner's userCode) and answers smartCallbackCreateRoom {"roomNumber"}; smartJoinPrivateRoom(number)
// answers smartCallbackJoinPrivateRoom and seats both as a match does (the owner breaks, the owner's mode), or, with no
// such room waiting, smartCallbackjoinRoomError "0". The owner leaving (smartRemoveCreateRoom, another room, the
// connection) removes a room nobody has joined.
// Memory rooms: smartCreateMemoryRoom(type "1" gold / "2" red packet, name) keeps one room per owner, named by the
// owner's userCode, listed by lobby_events. smartJoinOrDelMemoryRoom("join_cache_room_events", number, type) tells both
// the challenger and the owner (smartCallbackJoinMemoryRoom {"other": record, "onLine_status", "ownerBool"}); the owner
// answers with the user variable "operation": "1" seats both in a new game room (smartCallbackJoinGame, the owner
// breaks, mode "1"), "0" closes the room and tells both SmartFoxCallBackReceiveAndRefuse "0@<owner>" (the owner's
// game drops its room then). The owner's popup asks get_whether_online_events for the challenger, who is told the owner
// is online (SmartFoxCallBackWhetherOnlineStatus "1": "waiting for the owner").
// del_cache_room_events removes the caller's room (smartCallbackDelMemoryRoom "1").
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    const string FriendRoom = "friend_pk_";

    [Call("smartCreateRoom")]
    void CreateFriendRoom(Session s, string[] a)
    {
        User u = s.user;
        if (u == null) return;
        Leave(u);
        GameRoom g = new GameRoom { name = FriendRoom + u.userCode, matchType = a[0], owner = u, pkMode = a[1] };
        rooms[g.name] = g;
        g.members.Add(u);
        u.room = g;
        Answer(s, "smartCallbackCreateRoom", Text(new JsonObject { ["roomNumber"] = g.name }));
    }

    [Call("smartJoinPrivateRoom")]
    void JoinFriendRoom(Session s, string[] a)
    {
        Room r;
        GameRoom g = s.user != null && rooms.TryGetValue(FriendRoom + a[0], out r) ? r as GameRoom : null;
        if (g == null || g.mode != null || g.owner == s.user)
        {
            Answer(s, "smartCallbackjoinRoomError", "0");
            return;
        }
        Answer(s, "smartCallbackJoinPrivateRoom", g.name);
        Seat(g, g.owner, s.user, "smartCallbackMatchResponse", g.pkMode);
        StartGame(g, g.pkMode);
    }

    [Call("smartRemoveCreateRoom")]
    void RemoveFriendRoom(Session s, string[] a)
    {
        if (s.user != null && s.user.room != null && s.user.room.name == FriendRoom + a[0]) Leave(s.user);
    }

    [Call("smartCreateMemoryRoom")]
    void CreateMemoryRoom(Session s, string[] a)
    {
        User u = s.user;
        if (u == null) return;
        Room r = new Room { name = u.userCode, roomName = a[1], roomType = a[0] == "1" ? "gold_room" : "hb_room", owner = u, memory = true };
        rooms[r.name] = r;
        Answer(s, "smartCallbackCreateMemoryRoom", Text(RoomJson(r)));
    }

    [Call("smartJoinOrDelMemoryRoom", "del_cache_room_events")]
    void DelMemoryRoom(Session s, string[] a)
    {
        Room r = MemoryRoomOf(s.user);
        if (r != null) rooms.Remove(r.name);
        Answer(s, "smartCallbackDelMemoryRoom", "1");
    }

    Room MemoryRoomOf(User u)
    {
        return rooms.Values.FirstOrDefault(r => r.memory && r.owner == u);
    }

    [Call("smartJoinOrDelMemoryRoom", "join_cache_room_events")]
    void ChallengeMemoryRoom(Session s, string[] a)
    {
        Room r;
        if (s.user == null || !rooms.TryGetValue(a[1], out r) || !r.memory || r.owner == s.user || r.owner.session == null || r.challenger != null)
        {
            Answer(s, "smartCallbackjoinRoomError", "0");
            return;
        }
        r.challenger = s.user;
        Answer(s, "smartCallbackJoinMemoryRoom", Text(new JsonObject { ["other"] = Record(r.owner), ["onLine_status"] = "1", ["ownerBool"] = false }));
        Answer(r.owner.session, "smartCallbackJoinMemoryRoom", Text(new JsonObject { ["other"] = Record(s.user), ["onLine_status"] = "1", ["ownerBool"] = true }));
    }

    // the owner's answer to a challenge: "1" agree, "0" refuse
    [Call("addUserVariable", "operation")]
    void Operation(Session s, string[] a)
    {
        Room r = MemoryRoomOf(s.user);
        if (r == null || r.challenger == null) return;
        User challenger = r.challenger;
        r.challenger = null;
        if (a[1] == "1")
        {
            GameRoom g = new GameRoom { name = r.roomType + "_" + ++games, matchType = r.roomType };
            Seat(g, r.owner, challenger, "smartCallbackJoinGame", "1");
            StartGame(g, "1");
            return;
        }
        rooms.Remove(r.name);
        foreach (User u in new[] { r.owner, challenger }) Answer(u.session, "SmartFoxCallBackReceiveAndRefuse", "0@" + r.owner.name);
    }

    // get_whether_online_events by_user_name uid: the owner's challenge popup is open; the challenger named learns that
    // the owner is online ("1")
    [Call("smartExtension", "get_whether_online_events")]
    void Online(Session s, string[] a)
    {
        User u;
        if (s.user != null && users.TryGetValue(a[2], out u)) Answer(u.session, "SmartFoxCallBackWhetherOnlineStatus", "1");
    }
}
