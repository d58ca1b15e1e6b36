// Game server stand-in: the player-info screens (battle figures, history list, follow list), follow and unfollow,
// and the fighting capacity the ranking orders by, all computed from the users' played games and follows.
// Rows use the names of PlayerModel, HistoryModel and FollowModel; a user without a team leaves the team out.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
    // fighting capacity (战斗力, the battle figures' comprehensive): 3 a game won, 1 a game lost without running away
    static int Capacity(User u)
    {
        return u.history.Sum(h => h.winner == u ? 3 : h.runAway ? 0 : 1);
    }

    static IEnumerable<T> Page<T>(IEnumerable<T> list, int pageSize, int pageNow)
    {
        return list.Skip(pageSize * pageNow).Take(pageSize);
    }

    static JsonObject Team(User u, JsonObject json)
    {
        if (u.circleName == "") return json;
        json["circleName"] = u.circleName;
        json["if_captain"] = u.if_captain;
        return json;
    }

    // one game as the history list (and the last result) shows it
    static JsonObject HistoryJson(History h)
    {
        return new JsonObject
        {
            ["id"] = h.id,
            ["type"] = h.type,
            ["mateType"] = h.mateType,
            ["createDate"] = h.createDate,
            ["winner_ucode"] = h.winner.userCode,
            ["winner_uname"] = h.winner.playerName,
            ["winner_icon_url"] = h.winner.photo,
            ["winner_sex"] = h.winner.sex,
            ["winner_award_value"] = h.winner_award_value,
            ["loser_ucode"] = h.loser.userCode,
            ["loser_uname"] = h.loser.playerName,
            ["loser_icon_url"] = h.loser.photo,
            ["loser_sex"] = h.loser.sex,
            ["loser_expend_value"] = h.loser_expend_value,
        };
    }

    // smartServer("user_fight_data", "", "userName", uid): the rates as text; 炸清, 接清, 三连胜 summed over the games won
    [Call("smartServer", "user_fight_data")]
    void FightData(Session s, string[] a)
    {
        User u;
        if (!users.TryGetValue(a[3], out u)) return;
        int games = u.history.Count;
        List<History> won = u.history.Where(h => h.winner == u).ToList();
        int runAway = u.history.Count(h => h.loser == u && h.runAway);
        JsonObject json = new JsonObject
        {
            ["uid"] = u.name,
            ["comprehensive"] = Capacity(u),
            ["win_rate"] = Rate(won.Count, games),
            ["run_away_rate"] = Rate(runAway, games),
            ["total_number"] = games,
            ["zhaqing"] = won.Sum(h => int.Parse(h.zhaqing)).ToString(),
            ["jieqing"] = won.Sum(h => int.Parse(h.jieqing)).ToString(),
            ["three_win_streak"] = won.Sum(h => int.Parse(h.three_win_streak)).ToString(),
        };
        Answer(s, "smartCallbackBattleinfo", Text(Team(u, json)));
    }

    static string Rate(int count, int games)
    {
        return (games == 0 ? 0 : (double)count / games).ToString(CultureInfo.InvariantCulture);
    }

    // smartListInfo("user_history_record", userCode, pageSize, pageNow): newest first
    [Call("smartListInfo", "user_history_record")]
    void HistoryList(Session s, string[] a)
    {
        User u = users.Values.FirstOrDefault(x => x.userCode == a[1]);
        if (u == null) return;
        JsonArray list = new JsonArray();
        foreach (History h in Page(Enumerable.Reverse(u.history), int.Parse(a[2]), int.Parse(a[3]))) list.Add(HistoryJson(h));
        Answer(s, "smartCallbackHistoryInfo", Text(list));
    }

    // smartListInfo("my_tracking_list", uid, pageSize, pageNow): the users that uid follows; phone = the followed uid
    [Call("smartListInfo", "my_tracking_list")]
    void FollowList(Session s, string[] a)
    {
        User u;
        if (!users.TryGetValue(a[1], out u)) return;
        JsonArray list = new JsonArray();
        foreach (string name in Page(u.follows, int.Parse(a[2]), int.Parse(a[3])))
        {
            User f = users[name];
            list.Add(Team(f, new JsonObject { ["phone"] = f.name, ["user_name"] = f.playerName, ["sex"] = f.sex, ["icon"] = f.photo }));
        }
        Answer(s, "smartCallbackFollowList", Text(list));
    }

    // smartFollow(uid, gz_type): "0" do I follow uid, "1" follow, "2" unfollow; result "1" = yes / done
    [Call("smartFollow")]
    void Follow(Session s, string[] a)
    {
        User me = s.user;
        if (me == null) return;
        bool done = false;
        switch (a[1])
        {
            case "0":
                done = me.follows.Contains(a[0]);
                break;
            case "1":
                done = users.ContainsKey(a[0]) && a[0] != me.name;
                if (done && !me.follows.Contains(a[0])) me.follows.Add(a[0]);
                break;
            case "2":
                done = me.follows.Remove(a[0]);
                break;
        }
        Answer(s, "smartCallbackFollow", Text(new JsonObject { ["gz_type"] = a[1], ["result"] = done ? "1" : "0" }));
    }
}
