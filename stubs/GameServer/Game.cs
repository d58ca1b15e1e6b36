// Game server stand-in: the game itself. One player's in-game messages (smartServer "server_message": strike,
// chooseColor, moveCueBall; smartChange "change" with the next striker) go to the other player as
// smartCallbackServer, untouched. A change gives the turn to its change_user and restarts the turn timer; when the
// timer runs out the turn passes to the other player: smartCallbackChangeStrikeUser to both, the timeChange message
// ReceiveSocket reads. smartRoundOver(room, winner) counts the rack; the first to win (mode + 1) / 2 racks of mode
// "1", "3" or "5" wins the game (smartCallbackGameOver to both), else the next rack starts with the rack's winner
// breaking (smartCallbackRoundOver with the score). Coins: the game's price ("modes" expendGold / expendSilver,
// "allModes" expend_gold_hb for red-packet games) is charged to both when it starts, the winner is paid the award
// (awardGold / awardSilver) at its end, which each player's history keeps. A player who gives up (give_up) loses the
// game at once.
using System;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    long histories;

    static GameRoom GameOf(Session s, string room)
    {
        GameRoom g = s.user == null ? null : s.user.game as GameRoom;
        return g != null && g.name == room && !g.over && g.members.Count == 2 ? g : null;
    }

    static User Other(GameRoom g, User u) { return g.players.FirstOrDefault(m => m != u); }

    [Call("smartServer", "server_message")]
    void Relay(Session s, string[] a)
    {
        GameRoom g = GameOf(s, a[1]);
        if (g != null) Answer(Other(g, s.user).session, "smartCallbackServer", a[3]);
    }

    [Call("smartChange", "change")]
    void Change(Session s, string[] a)
    {
        Relay(s, a);
        GameRoom g = GameOf(s, a[1]);
        if (g == null) return;
        g.striker = users[a[4]];
        syncs[g] = a[3];
        g.countDown = (int)Config["turnSeconds"];
    }

    // the striker let the turn timer run out
    void TimeOut(GameRoom g)
    {
        g.striker = Other(g, g.striker);
        g.countDown = (int)Config["turnSeconds"];
        string message = Text(new JsonObject { ["msgType"] = 10, ["date"] = new JsonObject { ["userCode"] = g.striker.name } });
        foreach (User u in g.members) Answer(u.session, "smartCallbackChangeStrikeUser", message);
    }

    [Call("smartRoundOver")]
    void RoundOver(Session s, string[] a)
    {
        GameRoom g = GameOf(s, a[0]);
        User winner;
        if (g == null || !users.TryGetValue(a[1], out winner) || !g.members.Contains(winner)) return;
        int won;
        g.wins.TryGetValue(winner, out won);
        g.wins[winner] = ++won;
        if (won == (int.Parse(g.mode) + 1) / 2)
        {
            GameOver(g, winner);
            return;
        }
        g.striker = winner;
        g.countDown = (int)Config["turnSeconds"];
        JsonObject wins = new JsonObject();
        foreach (User u in g.members) wins[u.name] = g.wins.ContainsKey(u) ? g.wins[u] : 0;
        string message = Text(new JsonObject { ["roundUserCode"] = winner.name, ["wins"] = wins });
        foreach (User u in g.members) Answer(u.session, "smartCallbackRoundOver", message);
    }

    // the game's price and award in its coin: gold, silver or (red packet: gold, award paid in money) none
    int[] Price(GameRoom g)
    {
        JsonNode mode = Config["modes"][g.mode];
        if (g.matchType == "gold_room") return new[] { int.Parse((string)mode["expendGold"]), int.Parse((string)mode["awardGold"]) };
        if (g.matchType == "yb_room") return new[] { int.Parse((string)mode["expendSilver"]), int.Parse((string)mode["awardSilver"]) };
        return new[] { int.Parse((string)Config["allModes"]["expend_gold_hb"]), 0 };
    }

    static void Pay(GameRoom g, User u, int coins)
    {
        if (g.matchType == "yb_room") u.silver += coins;
        else u.gold += coins;
    }

    void Charge(GameRoom g)
    {
        foreach (User u in g.members) Pay(g, u, -Price(g)[0]);
    }

    // smartServer("give_up", room, "loser_user_id", uid): the sender loses, the game is over for both and the
    // history marks the loser as run away. The sender may have left the game's room (the Break dialog after a
    // restart gives up the game the user is still in): it is back among the members to get the result.
    [Call("smartServer", "give_up")]
    void GiveUp(Session s, string[] a)
    {
        GameRoom g = Playing(s, a[1]);
        if (g == null) return;
        if (!g.members.Contains(s.user)) g.members.Add(s.user);
        GameOver(g, Other(g, s.user)).runAway = true;
    }

    History GameOver(GameRoom g, User winner, string online = "0")
    {
        g.over = true;
        User loser = Other(g, winner);
        int[] price = Price(g);
        Pay(g, winner, price[1]);
        History h = new History
        {
            id = ++histories,
            createDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            type = g.matchType == "gold_room" ? 1 : g.matchType == "yb_room" ? 2 : 3,
            mateType = int.Parse(g.mode),
            winner = winner,
            loser = loser,
            winner_award_value = price[1],
            loser_expend_value = price[0],
        };
        winner.history.Add(h);
        loser.history.Add(h);
        foreach (User u in g.members)
        {
            Seen(h, u);
            Answer(u.session, "smartCallbackGameOver", Text(new JsonObject
            {
                ["winner"] = winner.name,
                ["zhaqing"] = h.zhaqing,
                ["jieqing"] = h.jieqing,
                ["three_win_streak"] = h.three_win_streak,
                ["champion_user"] = "",
                ["champion_value"] = 0,
                ["whether_online_status"] = online,
                ["addGold"] = price[1],
                ["subGold"] = price[0],
                ["gold"] = u.gold,
                ["silver"] = u.silver,
            }));
        }
        return h;
    }
}
