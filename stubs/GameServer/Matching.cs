// Game server stand-in: matches. A player joins a match room (gold_room, yb_room, hb_room, activity_room) and asks
// for an opponent: "match" with the room, or in activity_room "team_math" with the team code (players of one code
// meet). The one who waits is paired with the next who asks for the same; both go from the match room to a new game
// room, get the other's record (smartCallbackOtherUserAttribute) and the match result (smartCallbackMatchResponse:
// roomType, roomNumber = the game room, changeUserCode = who breaks: the one who waited, gameMode "1"; roomType
// "Null" = no match). Gold and silver matches then wait for both players' mode_value, at most "modeChoiceSeconds"
// (the matching panel's 1 s and ChooseMode's 5 s); two different choices or a missing one give the default mode "1",
// answered to both (smartCallbackMode). Then the game starts: the breaker's turn timer counts "turnSeconds" down,
// one push a second (smartCallbackCountTimeResponse {"countDown":n}). match_state "1" or leaving ends a wait.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

public class GameRoom : Room
{
    public string matchType;
    // both players, present or not (Reconnect.cs)
    public readonly List<User> players = new List<User>();
    public User striker;
    // "1", "3" or "5" once the game has started
    public string mode;
    public readonly Dictionary<User, string> modes = new Dictionary<User, string>();
    public int countDown;
    public Timer timer;
    // a friend room: the mode its owner chose
    public string pkMode;
    public bool over;
    // racks won, by player (Game.cs)
    public readonly Dictionary<User, int> wins = new Dictionary<User, int>();
}

public partial class GameServer
{
    static readonly string[] MatchRooms = { "gold_room", "yb_room", "hb_room", "activity_room" };
    // who waits for an opponent, by what the user waits for (the match room; for activity matches also the team code)
    readonly Dictionary<string, User> waiting = new Dictionary<string, User>();
    int games;

    [Call("smartExtension", "match")]
    void Match(Session s, string[] a) { Wait(s, a[2], a[2]); }

    [Call("smartMatchActivity", "team_math")]
    void TeamMatch(Session s, string[] a) { Wait(s, "activity_room", "activity_room@" + a[1]); }

    void Wait(Session s, string matchType, string key)
    {
        User u = s.user;
        if (u == null || u.room == null || u.room.name != matchType)
        {
            Answer(s, "smartCallbackMatchResponse", Text(new JsonObject { ["roomType"] = "Null" }));
            return;
        }
        User other;
        if (!waiting.TryGetValue(key, out other) || other == u)
        {
            waiting[key] = u;
            return;
        }
        waiting.Remove(key);
        Pair(other, u, matchType);
    }

    void Pair(User first, User second, string matchType)
    {
        GameRoom g = new GameRoom { name = matchType + "_" + ++games, matchType = matchType };
        Seat(g, first, second, "smartCallbackMatchResponse", "1");
        if (matchType == "gold_room" || matchType == "yb_room")
            g.timer = new Timer(_ => { lock (this) if (g.mode == null) ChooseMode(g); }, null, (int)((double)Config["modeChoiceSeconds"] * 1000), Timeout.Infinite);
        else
            StartGame(g, "1");
    }

    // puts both players in the game room (the first breaks); each gets the other's record and then the game (roomType,
    // roomNumber, changeUserCode, gameMode) by the callback: a match's, a friend room's or a memory room's
    void Seat(GameRoom g, User first, User second, string callback, string mode)
    {
        g.striker = first;
        foreach (User u in new[] { first, second })
        {
            Leave(u);
            g.players.Add(u);
            g.members.Add(u);
            u.room = g;
            u.game = g;
        }
        rooms[g.name] = g;
        string result = Text(new JsonObject { ["roomType"] = g.matchType, ["roomNumber"] = g.name, ["changeUserCode"] = first.name, ["gameMode"] = mode });
        foreach (User u in g.members)
        {
            Answer(u.session, "smartCallbackOtherUserAttribute", Text(Record(g.members.First(m => m != u))));
            Answer(u.session, callback, result);
        }
    }

    [Call("addUserVariable", "mode_value")]
    void ModeValue(Session s, string[] a)
    {
        GameRoom g = s.user == null ? null : s.user.game as GameRoom;
        if (g == null || g.mode != null) return;
        g.modes[s.user] = a[1];
        if (g.modes.Count == 2) ChooseMode(g);
    }

    // the mode both chose, else the default mode "1"
    void ChooseMode(GameRoom g)
    {
        g.timer.Dispose();
        string mode = g.modes.Count == 2 && g.modes.Values.Distinct().Count() == 1 ? g.modes.Values.First() : "1";
        foreach (User u in g.members) Answer(u.session, "smartCallbackMode", mode);
        StartGame(g, mode);
    }

    void StartGame(GameRoom g, string mode)
    {
        g.mode = mode;
        g.countDown = (int)Config["turnSeconds"];
        Charge(g);
        g.timer = new Timer(_ => { lock (this) Tick(g); }, null, 0, 1000);
    }

    // the striker's turn timer; at zero the turn passes (Game.cs); it waits while a player is absent (Reconnect.cs)
    // and stops when the game is over
    void Tick(GameRoom g)
    {
        if (g.over)
        {
            g.timer.Dispose();
            return;
        }
        if (Absent(g)) return;
        if (g.countDown < 0) TimeOut(g);
        foreach (User u in g.members) Answer(u.session, "smartCallbackCountTimeResponse", Text(new JsonObject { ["countDown"] = g.countDown }));
        g.countDown--;
    }

    // match_state "1": the user stops waiting (ExitMatch_Button)
    [Call("addUserVariable", "match_state")]
    void MatchState(Session s, string[] a)
    {
        if (s.user != null && a[1] == "1") Unwait(s.user);
    }

    void Unwait(User u)
    {
        foreach (string key in waiting.Where(w => w.Value == u).Select(w => w.Key).ToList()) waiting.Remove(key);
    }
}
