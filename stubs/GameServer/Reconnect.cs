// Game server stand-in: a game outlives its players' absence. The game room keeps its last sync message (the change
// a player sent with smartChange); a player who joins the room again (smartJoinReconnectRoom) asks get_db_user_Info
// (smartCallbackReconnectOtherInfo: the opponent's record, whose turn, the game's type and mode, the racks won) and
// the room attribute "reconnectInfo" (smartCallbackRoomAttribute: that sync message). A player not in the game room
// (the connection dropped, or at home) is absent: the turn clock waits, and once one player has been absent for
// "absenceSeconds" the other wins by the opponent's absence (whether_online_status "1"); the absent player sees the
// result at the next login (reconnect_on_loss). A result is seen once it reaches the player (game over or login).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    readonly Dictionary<GameRoom, string> syncs = new Dictionary<GameRoom, string>();
    // seconds each absent player has been away
    readonly Dictionary<User, int> away = new Dictionary<User, int>();

    // the running game of that name the user plays in, present or not
    static GameRoom Playing(Session s, string room)
    {
        GameRoom g = s.user == null ? null : s.user.game as GameRoom;
        return g != null && g.name == room && !g.over ? g : null;
    }

    [Call("smartServer", "get_db_user_Info")]
    void ReconnectOtherInfo(Session s, string[] a)
    {
        GameRoom g = Playing(s, a[1]);
        if (g == null) return;
        User other = Other(g, s.user);
        int mine, others;
        g.wins.TryGetValue(s.user, out mine);
        g.wins.TryGetValue(other, out others);
        Answer(s, "smartCallbackReconnectOtherInfo", Text(new JsonObject
        {
            ["other"] = Record(other),
            ["changeUserCode"] = g.striker.name,
            ["roomType"] = g.matchType,
            ["gameMode"] = g.mode,
            ["my_win"] = mine,
            ["other_win"] = others,
        }));
    }

    // smartRoomAttribute(room, "reconnectInfo"): the room's last sync message, once a change has been made
    [Call("smartRoomAttribute")]
    void ReconnectInfo(Session s, string[] a)
    {
        GameRoom g = Playing(s, a[0]);
        string sync;
        if (g != null && a[1] == "reconnectInfo" && syncs.TryGetValue(g, out sync)) Answer(s, "smartCallbackRoomAttribute", sync);
    }

    // each second of the turn clock: true while a player is absent (the clock waits); the one absent too long loses
    bool Absent(GameRoom g)
    {
        List<User> gone = g.players.Where(u => !g.members.Contains(u)).ToList();
        foreach (User u in g.players.Where(u => g.members.Contains(u))) away.Remove(u);
        foreach (User u in gone)
        {
            int seconds;
            away.TryGetValue(u, out seconds);
            away[u] = ++seconds;
            if (gone.Count == 1 && seconds >= (int)Config["absenceSeconds"])
            {
                away.Remove(u);
                GameOver(g, Other(g, u), "1");
            }
        }
        return gone.Count > 0;
    }

    static void Seen(History h, User u)
    {
        if (h.winner == u) h.winner_result = 1;
        else h.loser_result = 1;
    }
}
