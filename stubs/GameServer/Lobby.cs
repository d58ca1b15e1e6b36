// Game server stand-in: rooms and the lobby, the configuration (mode prices and titles), coins, the novice course,
// the rooms a user is still in and the last result. Answers use the names of GameTypeModel, RoomModel,
// PlayerModel and HistoryModel.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public class Room
{
    public string name;
    // for the lobby's memory rooms: the shown name and the kind (MatchType gold_room / hb_room)
    public string roomName = "";
    public string roomType = "";
    public User owner;
    public bool memory;
    // a memory room: who challenges its owner, waiting for the answer
    public User challenger;
    public readonly List<User> members = new List<User>();
}

public partial class GameServer
{
    public readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

    void Leave(User u)
    {
        Unwait(u);
        if (u.room != null) u.room.members.Remove(u);
        // the owner leaving a friend room nobody has joined removes it
        GameRoom g = u.room as GameRoom;
        if (g != null && g.owner == u && g.mode == null) rooms.Remove(g.name);
        if (g != null) NoAgain(g, u);
        u.room = null;
    }

    [Call("smartJoinReconnectRoom")]
    [Call("smartJoinRoom")]
    void JoinReconnect(Session s, string[] a)
    {
        Room r;
        if (s.user == null || !rooms.TryGetValue(a[0], out r))
        {
            Answer(s, "smartCallbackRoomJoin", "");
            return;
        }
        Leave(s.user);
        r.members.Add(s.user);
        s.user.room = r;
        Answer(s, "smartCallbackRoomJoin", r.name);
    }

    JsonObject RoomJson(Room r)
    {
        return new JsonObject
        {
            ["roomNumber"] = r.name,
            ["roomName"] = r.roomName,
            ["roomType"] = r.roomType,
            ["createPlayer"] = Record(r.owner),
        };
    }

    // smartUserRoomName(uid): the game the user still plays (not over), then the memory room the user owns ("" = none)
    [Call("smartUserRoomName")]
    void UserRoomName(Session s, string[] a)
    {
        User u;
        users.TryGetValue(a[0], out u);
        GameRoom g = u == null ? null : u.game as GameRoom;
        Answer(s, "smartCallbackHasRoomName", g != null && !g.over ? g.name : "");
        Room mine = MemoryRoomOf(u);
        Answer(s, "smartCallbackHasMemoryRoom", mine == null ? "" : Text(RoomJson(mine)));
    }

    // every mode ("1", "3", "5") with its prices and titles and the values that hold for all modes
    [Call("smartExtension", "get_configuration_value")]
    void Configuration(Session s, string[] a)
    {
        JsonObject modes = new JsonObject();
        foreach (KeyValuePair<string, JsonNode> m in Config["modes"].AsObject())
        {
            JsonObject mode = m.Value.DeepClone().AsObject();
            mode["gameMode"] = m.Key;
            foreach (KeyValuePair<string, JsonNode> g in Config["allModes"].AsObject()) mode[g.Key] = g.Value.DeepClone();
            modes[m.Key] = mode;
        }
        Answer(s, "smartCallbackConfigValue", Text(modes));
    }

    [Call("smartExtension", "get_gold_and_yb_Info")]
    void Coins(Session s, string[] a)
    {
        if (s.user == null) return;
        Answer(s, "smartCallbackCoinValue", Text(new JsonObject { ["gold"] = s.user.gold, ["silver"] = s.user.silver }));
    }

    // getting_started_guidance type select|update: "1" = the course is passed
    [Call("smartExtension", "getting_started_guidance")]
    void Novice(Session s, string[] a)
    {
        if (s.user == null) return;
        if (a[2] == "update") s.user.novicePassed = true;
        Answer(s, "smartCallbackNoviceCourse", s.user.novicePassed ? "1" : "0");
    }

    // lobby_events lobby_type 1 gold rooms, 2 red-packet rooms, 3 all; the caller's own room first
    [Call("smartExtension", "lobby_events")]
    void Lobby(Session s, string[] a)
    {
        string type = a[2];
        JsonArray list = new JsonArray();
        foreach (Room r in rooms.Values.Where(r => r.memory).OrderBy(r => r.owner == s.user ? 0 : 1))
            if (type == "3" || (type == "1" && r.roomType == "gold_room") || (type == "2" && r.roomType == "hb_room"))
                list.Add(RoomJson(r));
        Answer(s, "smartCallbackRoomList", Text(new JsonObject { ["lobby_type"] = type, ["roomList"] = list }));
    }

    // the user's last result if the user has not seen it: "<json>@<winner uid>@<zhaqing>@<jieqing>@<three_win_streak>"
    [Call("smartExtension", "reconnect_on_loss")]
    void LastHistory(Session s, string[] a)
    {
        History h = s.user == null ? null : s.user.history.LastOrDefault();
        if (h == null || (h.winner == s.user ? h.winner_result : h.loser_result) != 0) return;
        JsonObject json = HistoryJson(h);
        json["winner_result"] = h.winner_result;
        json["loser_result"] = h.loser_result;
        Answer(s, "smartCallbackLastHistory", string.Join("@", Text(json), h.winner.name, h.zhaqing, h.jieqing, h.three_win_streak));
        Seen(h, s.user);
    }
}
