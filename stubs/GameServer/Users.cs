// Game server stand-in: users, login, user variables, heartbeat.
// A user's name is the login name and also its uid (the game sends PM.uid where the server expects the user name).
// The record sent as smartCallbackUserAttribute uses PlayerModel's property names.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class User
{
    public string name;
    public string token = "";
    public string userCode;
    public int playerCode;
    public string playerName;
    public int sex;
    public string photo;
    public int gold;
    public int silver;
    public string vip;
    // "1" = ring champion (擂主)
    public string leizhu = "0";
    public bool novicePassed;
    // the team ("" = none) and whether the user leads it
    public string circleName = "";
    public int if_captain;
    // the MAC address of the cue the user has bound ("" = none)
    public string cueMac = "";
    public readonly List<History> history = new List<History>();
    public readonly List<string> follows = new List<string>();
    public GameServer.Session session;
    public Room room;
    // the game room the user is still playing in, null when none
    public Room game;
    public DateTime heart;
}

// One finished game, as the history list and the last-result screen show it.
public class History
{
    public long id;
    public string createDate = "";
    public int type;      // 1 gold, 2 silver, 3 red packet, 4 friend PK
    public int mateType;  // 1, 3, 5
    public User winner;
    public User loser;
    public int winner_award_value;
    public int loser_expend_value;
    // the loser gave up or left the game
    public bool runAway;
    // 0 = that side has not seen the result yet
    public int winner_result;
    public int loser_result;
    // "0" = none
    public string zhaqing = "0";
    public string jieqing = "0";
    public string three_win_streak = "0";
}

public partial class GameServer
{
    public readonly Dictionary<string, User> users = new Dictionary<string, User>();

    // a user from the start data; what it leaves out comes from "newUser"
    User AddUser(JsonObject data)
    {
        JsonObject d = Config["newUser"].AsObject();
        Func<string, JsonNode> get = key => data[key] ?? d[key];
        User u = new User
        {
            name = (string)data["name"],
            playerCode = users.Count + 1,
            playerName = (string)(data["playerName"] ?? data["name"]),
            sex = (int)get("playerSex"),
            photo = (string)get("playerPhoto"),
            gold = (int)get("gold"),
            silver = (int)get("silver"),
            vip = (string)get("if_vip"),
            novicePassed = (bool)get("novicePassed"),
            circleName = (string)get("circleName"),
            if_captain = (int)get("if_captain"),
            cueMac = (string)get("cueMac"),
        };
        u.userCode = (100000 + u.playerCode).ToString();
        users[u.name] = u;
        return u;
    }

    JsonObject Record(User u)
    {
        return new JsonObject
        {
            ["uid"] = u.name,
            ["userCode"] = u.userCode,
            ["playerCode"] = u.playerCode,
            ["playerName"] = u.playerName,
            ["playerSex"] = u.sex,
            ["playerPhoto"] = u.photo,
            ["gold"] = u.gold,
            ["silver"] = u.silver,
            ["if_vip"] = u.vip,
            ["leizhu"] = u.leizhu,
        };
    }

    // smartLogin(name, password, zone, token): an empty token is refused
    [Call("smartLogin")]
    void Login(Session s, string[] a)
    {
        if (a[0] == "" || a[3] == "")
        {
            Answer(s, "smartCallbackLogin", "false");
            return;
        }
        User u;
        if (!users.TryGetValue(a[0], out u)) u = AddUser(new JsonObject { ["name"] = a[0] });
        if (u.session != null && u.session != s) u.session.user = null;
        u.session = s;
        u.token = a[3];
        s.user = u;
        Answer(s, "smartCallbackLogin", "true");
        Answer(s, "smartCallbackUserAttribute", Text(Record(u)));
    }

    // the token the game holds must be the one it logged in with
    [Call("addUserVariable", "token")]
    void Token(Session s, string[] a)
    {
        Answer(s, "smartCallbackValidation_token", s.user != null && s.user.token == a[1] ? "1" : "0");
    }

    [Call("smartHeart")]
    void Heart(Session s, string[] a)
    {
        if (s.user != null) s.user.heart = DateTime.Now;
    }

    // a connection closed
    void Gone(Session s)
    {
        if (s.user == null || s.user.session != s) return;
        s.user.session = null;
        Leave(s.user);
    }
}
