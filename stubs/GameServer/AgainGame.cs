// Game server stand-in: again game (再来一局) against the same opponent. After a game, a player of its room asks for
// another (smartServer "again_game", room): the server holds the request and asks the other player, whose own request
// is his yes. Once both have asked, the room starts a new game of the same mode, charged as a game is, with the last
// game's winner breaking: smartCallbackAgainGame {"againGame":1} to both. A request when the other has left the room,
// or the other leaving while one waits, answers the one who asked {"againGame":0}.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    // who asked for another game, by game room
    readonly Dictionary<GameRoom, User> againAsked = new Dictionary<GameRoom, User>();

    [Call("smartServer", "again_game")]
    void AgainGame(Session s, string[] a)
    {
        GameRoom g = s.user == null ? null : s.user.room as GameRoom;
        if (g == null || g.name != a[1] || !g.over) return;
        User asked;
        if (g.members.Count < 2) Answer(s, "smartCallbackAgainGame", Again(0));
        else if (!againAsked.TryGetValue(g, out asked) || asked == s.user) againAsked[g] = s.user;
        else
        {
            againAsked.Remove(g);
            g.over = false;
            g.wins.Clear();
            g.striker = s.user.history.Last().winner;
            foreach (User u in g.members) Answer(u.session, "smartCallbackAgainGame", Again(1));
            g.timer.Dispose();
            StartGame(g, g.mode);
        }
    }

    // u left the game room: the other, if he asked for another game, gets no
    void NoAgain(GameRoom g, User u)
    {
        User asked;
        if (againAsked.TryGetValue(g, out asked) && againAsked.Remove(g) && asked != u) Answer(asked.session, "smartCallbackAgainGame", Again(0));
    }

    static string Again(int again) { return Text(new JsonObject { ["againGame"] = again }); }
}
