/*
 * Exercises the player-info screens, the ranking and the cue address lookup against the in-process
 * server that ServerTest provides. Each test seeds users, rooms, follows or histories on server
 * under its lock, drives a logged-in phone by clicks and waits, then reads Phone.ScreenText or
 * GameFactory's UI objects. Played writes a finished game straight into both players' histories,
 * while the first test plays two real games at the table through Table instead. A second class
 * feeds JSON directly to JsonParse and checks the fields it leaves on GameFactory, setting back
 * each flag the reader raised so it stays clear for later tests.
 */
using System;
using System.IO;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using Xunit;

// Player info (battle figures, history, follow list), the ranking over HTTPS and the cue address, against the
// in-process game server; the player info's games are played at the table, the ranking's are put into the server's history.
[Collection(Boot.Collection)]
public class PlayerInfoTests : ServerTest
{
    readonly User alice, bob;

    public PlayerInfoTests()
    {
        alice = server.users["alice"];
        // The constructor stores a new bob User every time, so his history and follows start empty
        // for each test.
        bob = server.users["bob"] = new User { name = "bob", userCode = "100002", playerCode = 2, playerName = "Bob", sex = 1, photo = "" };
    }

    void Played(User winner, User loser, int type, int mateType, int award, int expend, string zhaqing = "0")
    {
        // winner_result and loser_result are both fixed at 1, and zhaqing defaults to "0".
        History h = new History { type = type, mateType = mateType, winner = winner, loser = loser, winner_award_value = award,
            loser_expend_value = expend, zhaqing = zhaqing, winner_result = 1, loser_result = 1 };
        // Writes to the server's records are made under lock(server), like every other piece of
        // seeding in these tests.
        lock (server)
        {
            // The id counts alice's games 1, 2, and so on, and createDate is built from it, so
            // each call gives a distinct id and createDate; this holds only while alice is a party
            // to each game.
            h.id = alice.history.Count + 1;
            h.createDate = "2024-05-0" + h.id;
            // The one History object is shared by both players' lists.
            winner.history.Add(h);
            loser.history.Add(h);
        }
    }

    [Fact]
    public void AfterTwoGamesWithBobAliceSeesHerFiguresHistoryAndFollowsAndUnfollowsBob()
    {
        foreach (bool aliceWins in new[] { true, false })
        {
            SecondPlayer other;
            Phone table = Table.AtTheTable("alice@t1", "bob", true, out other);
            // Alice wins the first game and loses the second; the second player is disposed after
            // each game.
            using (other) Table.PlayToTheEnd(table, other, aliceWins);
        }
        // The follow is added on the server before login, so the follow list loads with bob in it.
        alice.follows.Add("bob");
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/HomePageOnClick Head_Button");
        phone.Execute("wait 0.2");
        string screen = Phone.ScreenText();
        foreach (string line in new[] { "PlayerInfo/Title/PlayerData/UserName: Alice", "Title/Group_Name_Label: Blue", "Title/Group_Post_Label: 队长",
                     "AllPro/Num_Label: 4", "WinPro/Num_Label: 50%", "EscapePro/Num_Label: 0%", "ScenePro/Num_Label: 2", "ZhaQing/Num_Label: X 0" })
            Assert.Contains(line + "\n", screen);

        phone.Execute("click otherUI/PlayerInfo History_Toggle");
        phone.Execute("wait 0.2");
        // the newest first: the red-packet game bob won, then the one alice won
        Transform grid = GameFactory.GetInstance().scrollView.transform.Find("History/Grid");
        // Each row is read as result sprite, red-packet sprite, opponent name and match type
        // joined by "|", and the order must be newest first.
        Assert.Equal(new[] { "lose_label|history_fail_HB|Bob|" + StringConfig.HB_room, "win_label|history_success_HB|Bob|" + StringConfig.HB_room },
            Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i)).Select(r => string.Join("|", r.Find("Result_Sprite").GetComponent<UISprite>().spriteName,
                r.Find("Result_Data/Result_HB").GetComponent<UISprite>().spriteName, r.Find("Player_Name").GetComponent<UILabel>().text, r.Find("Match_Type").GetComponent<UILabel>().text)));

        phone.Execute("click otherUI/PlayerInfo Follow_Toggle");
        phone.Execute("wait 0.2");
        Assert.Contains("scrollView/Follow/Grid/bob/Name_Label: Bob\n", Phone.ScreenText());
        // Cancelling must remove bob both from the screen and from alice.follows on the server.
        phone.Execute("click scrollView/Follow/Grid/bob Cancel_Button");
        phone.Execute("wait 0.2");
        Assert.DoesNotContain("Follow/Grid/bob", Phone.ScreenText());
        Assert.Empty(alice.follows);

        // Back must return to the home page and hide both PlayerInfo and the Follow list.
        phone.Execute("click otherUI/PlayerInfo InfoBack_Button");
        phone.Execute("wait 0.2");
        GameFactory gf = GameFactory.GetInstance();
        Assert.True(gf.homePageUI.activeSelf);
        Assert.False(gf.otherUI.transform.Find("PlayerInfo").gameObject.activeSelf);
        Assert.False(gf.scrollView.transform.Find("Follow").gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AtTheMatchTableAliceOpensBobsInfo()
    {
        SecondPlayer other;
        Phone phone = Table.AtTheTable("alice@t1", "bob", true, out other);
        using (other)
        {
            // OtherHead_Button opens the opponent's info and hides the table's GameUI.
            phone.Execute("click GameUI OtherHead_Button");
            phone.Execute("wait 0.2");
            Assert.False(GameFactory.GetInstance().gameUI.transform.Find("GameUI").gameObject.activeSelf);
            Assert.Contains("PlayerInfo/Title/PlayerData/UserName: Bob\n", Phone.ScreenText());
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void FromThePracticeTableHerInfoOpensAndBackLeadsToTheTable()
    {
        // A room keyed by alice's userCode with her as owner, so the room grid shows a row named
        // alice to join.
        lock (server) server.rooms[alice.userCode] = new Room { name = alice.userCode, roomName = "A", roomType = "hb_room", owner = alice, memory = true };
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click scrollView/Room/Grid/alice JoinRoom_Button");
        phone.Execute("wait 1");
        phone.Execute("click GameUI MyHeadFree_Button");
        phone.Execute("wait 0.2");
        GameFactory gf = GameFactory.GetInstance();
        GameObject table = gf.gameUI.transform.Find("GameUI").gameObject;
        Assert.False(table.activeSelf);
        Assert.Contains("PlayerInfo/Title/PlayerData/UserName: Alice\n", Phone.ScreenText());
        Assert.Contains("PlayerInfo/Battleinfo/ScenePro/Num_Label: 0\n", Phone.ScreenText());
        phone.Execute("click otherUI/PlayerInfo InfoBack_Button");
        phone.Execute("wait 0.2");
        // Back from her info must bring the table's GameUI back rather than the home page.
        Assert.True(table.activeSelf);
        Assert.False(gf.otherUI.transform.Find("PlayerInfo").gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheRankingListsBothByCapacityOverHttpsAndAlicesRowIsMyRank()
    {
        // Two games bob won against alice, each with award 180 and expend 100.
        Played(bob, alice, 1, 1, 180, 100);
        Played(bob, alice, 1, 1, 180, 100);
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/Room Ranking");
        phone.Execute("wait 0.5");
        string screen = Phone.ScreenText();
        Assert.Contains("Ranking/My_Rank/Player_Name: Alice\nUI Root/Camera/otherUI/Ranking/My_Rank/Group_Sprite/Group_Name: Blue\n"
            + "UI Root/Camera/otherUI/Ranking/My_Rank/PlayerNum_Label: 2\n", screen);
        // The My_Rank row shows alice, and its rank sprite names second place.
        Assert.Equal("rank_2_bg", GameFactory.GetInstance().otherUI.transform.Find("Ranking/My_Rank/Rank_Num").GetComponent<UISprite>().spriteName);
        // IndexOf returns -1 when bob's row with his figure 6 is absent, which the first >= 0
        // check catches; alice's row must come after his.
        int first = screen.IndexOf("Grid/Rank_List(Clone)/Player_Name: Bob\nUI Root/Camera/scrollView/Ranking/Grid/Rank_List(Clone)/PlayerNum_Label: 6\n");
        Assert.True(first >= 0 && screen.IndexOf("Grid/Rank_List(Clone)/Player_Name: Alice\n") > first, screen);
        // The grid holds one row per user on the server.
        Assert.Equal(server.users.Count, GameFactory.GetInstance().scrollView.transform.Find("Ranking/Grid").childCount);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ScrolledToTheEndTheRankingAppendsItsNextPage()
    {
        // Ten more users, u3 to u12, make the list longer than one page of 10 rows.
        lock (server)
            for (int i = 3; i <= 12; i++)
                server.users["u" + i] = new User { name = "u" + i, userCode = (100000 + i).ToString(), playerCode = i, playerName = "U" + i, photo = "" };
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/Room Ranking");
        phone.Execute("wait 0.5");
        Transform view = GameFactory.GetInstance().scrollView.transform.Find("Ranking");
        Assert.Equal(10, view.Find("Grid").childCount);
        // Moving the Ranking view to y 1000 scrolls it past its end, which must fetch and append
        // the next page.
        view.localPosition = new Vector3(0, 1000, 0);
        phone.Execute("wait 0.5");
        Assert.Equal(server.users.Count, view.Find("Grid").childCount);
        // The last row's Label shows the total user count, so numbering carries on across pages.
        Assert.Contains("Grid/Rank_List(Clone)/Label: " + server.users.Count + "\n", Phone.ScreenText());
        Assert.Empty(Player.Exceptions);
    }

    // a short history, the follows and the ranking, pulled past their end: each asks once for the next page, which is empty
    [Fact]
    public void PulledPastTheEndTheHistoryFollowsAndRankingAskOnceForTheEmptyNextPage()
    {
        Played(alice, bob, 3, 1, 0, 500);
        alice.follows.Add("bob");
        Phone phone = Boot.LoggedIn("alice@t1");
        StringWriter calls = new StringWriter();
        // server.Log captures every request from here on, so the calls made while opening and
        // pulling the lists can be counted.
        lock (server) server.Log = calls;
        foreach (string view in new[] { "History", "Follow", "Ranking" })
        {
            // History and Follow are reached through the head button and then their toggle, and
            // Ranking from the home page.
            phone.Execute(view == "Ranking" ? "click homePageUI/Room Ranking" : "click homePageUI/HomePageOnClick Head_Button");
            if (view != "Ranking") phone.Execute("click otherUI/PlayerInfo " + view + "_Toggle");
            phone.Execute("wait 0.5");
            // Setting y to 100 pulls the list past its end.
            GameFactory.GetInstance().scrollView.transform.Find(view).localPosition = new Vector3(0, 100, 0);
            phone.Execute("wait 1");
            // Leaving PlayerInfo returns to the home page, so the next pass's Head_Button click
            // starts from there.
            if (view != "Ranking") phone.Execute("click otherUI/PlayerInfo InfoBack_Button");
        }
        // Split(c).Length - 1 counts how often each marker appears in the log; 2 for each means
        // the first page plus exactly one request for the next, empty page.
        lock (server) Assert.Equal(new[] { 2, 2, 2 }, new[] { "user_history_record", StringConfig.my_tracking_list, "pid=20001" }.Select(c => calls.ToString().Split(c).Length - 1));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheCueAddressComesFromTheServersRecordOfTheBoundCue()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        // The send delivers a DownloadMac callback with an encoded empty object, and the address
        // must then match alice's cueMac on the server.
        phone.Execute("send Encryption encryptionCallBack DownloadMac@" + Activity.Encode("{}"));
        phone.Execute("wait 0.5");
        Assert.Equal("A4C138000001", GameFactory.GetInstance().playerModel.bleAddress);
        // After cueMac is cleared on the server, the same callback must leave bleAddress empty.
        lock (server) alice.cueMac = "";
        phone.Execute("send Encryption encryptionCallBack DownloadMac@" + Activity.Encode("{}"));
        phone.Execute("wait 0.5");
        Assert.Equal("", GameFactory.GetInstance().playerModel.bleAddress);
        Assert.Empty(Player.Exceptions);
    }
}

// The player-info readers where an answer may leave fields out: no team, no avatar; a page replaces the last one.
[Collection(Boot.Collection)]
public class PlayerInfoParseTests
{
    /// <summary>
    /// A history record with no winner_icon_url, while the loser has one, so the reader's handling
    /// of a missing avatar can be checked.
    /// </summary>
    const string Game = "{\"id\":1,\"type\":1,\"mateType\":3,\"createDate\":\"d\",\"winner_ucode\":\"100002\",\"winner_uname\":\"Bob\",\"winner_sex\":1,"
        + "\"winner_award_value\":540,\"loser_ucode\":\"100001\",\"loser_uname\":\"Alice\",\"loser_icon_url\":\"http://a\",\"loser_sex\":0,\"loser_expend_value\":300}";

    /// <summary>
    /// Booting the phone and waiting lets GameFactory exist before any reader runs.
    /// </summary>
    public PlayerInfoParseTests() { Boot.Phone("alice@t1").Execute("wait 3"); }

    [Fact]
    public void BattleFiguresWithoutATeamClearTheTeamShownBefore()
    {
        GameFactory gf = GameFactory.GetInstance();
        // Team Blue and captain 1 are set first; the battle JSON carries neither, and the reader
        // must reset them to "" and 0 while reading the string "0.25" as the number 0.25.
        gf.playerModelInfo = new PlayerModel { circleName = "Blue", if_captain = 1 };
        JsonParse.battleinfo("{\"uid\":\"bob\",\"comprehensive\":6,\"win_rate\":\"0.25\",\"run_away_rate\":\"0\",\"total_number\":4,\"zhaqing\":\"0\",\"jieqing\":\"2\",\"three_win_streak\":\"0\"}");
        Assert.True(gf.gamePlayModel.battleinfoBool);
        Assert.Equal(0.25, gf.playerModelInfo.win_rate);
        Assert.Equal("", gf.playerModelInfo.circleName);
        Assert.Equal(0, gf.playerModelInfo.if_captain);
        gf.gamePlayModel.battleinfoBool = false;
    }

    [Fact]
    public void AHistoryPageReplacesTheLastAndAMissingAvatarIsEmpty()
    {
        GameFactory gf = GameFactory.GetInstance();
        // A stale entry is added first; after a one-record page only that record remains, and an
        // empty page leaves the list empty.
        gf.historyList.Add(new HistoryModel());
        JsonParse.historyInfo("[" + Game + "]");
        HistoryModel h = Assert.Single(gf.historyList);
        Assert.Equal("", h.winner_icon_url);
        Assert.Equal("http://a", h.loser_icon_url);
        Assert.Equal(0, h.loser_sex);
        JsonParse.historyInfo("[]");
        Assert.Empty(gf.historyList);
        gf.gamePlayModel.historyInfoBool = false;
    }

    [Fact]
    public void AFollowPageReadsTheTeamOnlyWhereItIsGiven()
    {
        GameFactory gf = GameFactory.GetInstance();
        // Only bob carries circleName and if_captain, so carol must get "" and 0; bob has no icon
        // field, so his icon must read "".
        JsonParse.followList("[{\"phone\":\"bob\",\"user_name\":\"Bob\",\"sex\":1,\"circleName\":\"Red\",\"if_captain\":1},{\"phone\":\"carol\",\"user_name\":\"Carol\",\"sex\":0,\"icon\":\"\"}]");
        Assert.Equal(new[] { "Red", "" }, gf.followList.ConvertAll(f => f.circleName));
        Assert.Equal(new[] { 1, 0 }, gf.followList.ConvertAll(f => f.if_captain));
        Assert.Equal("", gf.followList[0].icon);
        Assert.True(gf.gamePlayModel.followBool);
        gf.gamePlayModel.followBool = false;
        gf.followList.Clear();
    }

    [Fact]
    public void OnlyAYesToTheFollowQueryHidesTheFollowButton()
    {
        GamePlayModel gpm = GameFactory.GetInstance().gamePlayModel;
        // A result of "0" leaves followSuccess false and "1" sets it, with cancelFollowSuccess
        // staying false.
        JsonParse.follow("{\"gz_type\":\"0\",\"result\":\"0\"}");
        Assert.False(gpm.followSuccess);
        JsonParse.follow("{\"gz_type\":\"0\",\"result\":\"1\"}");
        Assert.True(gpm.followSuccess);
        Assert.False(gpm.cancelFollowSuccess);
        gpm.followSuccess = false;
    }
}
