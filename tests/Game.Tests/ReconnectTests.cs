/*
 * Runs the client against the in-process game server (`server`, locked wherever its state is read)
 * to check losing and regaining the connection. The scenarios are a game running when the server
 * restarts, a game decided while alice is away, missed results, and a game still running at login.
 * It also covers a resume by another user, an unanswered request and the exit buttons.
 * SecondPlayer connections stand in for the other phone. Until advances frames in 0.1 s steps
 * until a condition holds, which gives timeouts that allow for each retry interval.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using com.example.smart_android;
using UnityEngine;
using Xunit;
using static Table;

// The server lost and back, a game still running at login, the app resumed by another user, a request
// that is never answered, the exits.
public class ReconnectTests : ServerTest
{
    // runs frames until the condition holds, at most that long
    static bool Until(Phone phone, Func<bool> condition, float seconds)
    {
        // The condition is checked before each 0.1 s wait, so 10 seconds gives about 100 waits at
        // most. The final call reports whether the condition finally held.
        for (float t = 0; t < seconds && !condition(); t += 0.1f) phone.Execute("wait 0.1");
        return condition();
    }

    [Fact]
    public void TheServerStopsTheOverlayTriesAndFailsThenTheServerIsBackAndAliceLogsInAgain()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        GameFactory gf = GameFactory.GetInstance();
        server.Stop();
        // the home page looks at the connection every 10 s
        Assert.True(Until(phone, () => gf.disConnectLogo.activeSelf, 10));
        Assert.Contains("disConnectLogo/Desc_Label: " + StringConfig.reconnectionServer + "\n", Phone.ScreenText());
        // Within the next 11 s the reconnect attempt fails, shows the login-failure toast and
        // hides the overlay again.
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.loginFail + "\n"), 11));
        Assert.False(gf.disConnectLogo.activeSelf);

        server.Start();
        // Up to 21 s of retrying after the server returns, until a login succeeds.
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.loginSucess + "\n"), 21));
        Assert.False(gf.disConnectLogo.activeSelf);
        Assert.True(gf.gamePlayModel.loginNetWork);
        // The server's state is changed by its own threads, so it is read under its lock; alice is
        // back in the lobby.
        lock (server) Assert.Same(server.rooms["lobby"], server.users["alice"].room);
        Assert.Contains("homePageUI/Room/Title_Bg/UserName: Alice\n", Phone.ScreenText());
        Assert.Empty(Player.Exceptions);
    }

    // In game: bob's change (his table: ball 3 moved, ball 5 potted) reaches the server; the server goes down and
    // comes back; alice's overlay logs her in again, she rejoins the game room and her table is the server's
    [Fact]
    public void TheServerRestartsMidGameAliceRejoinsAndHerTableIsTheServersLastOne()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", false, out bob);
        GameFactory gf = GameFactory.GetInstance();
        string room = gf.roomModel.roomNumber;
        Vector3 moved = new Vector3(0.3f, Config.ballHigh, 0.1f);
        // Builds bob's table. "serveCueBall" and "userCode" travel as strings, as does each ball's
        // id and position.
        JsonObject body = new JsonObject { ["change"] = "Null", ["serveCueBall"] = "True", ["userCode"] = "bob" };
        // Every ball except 5 is listed, with ball 3 at `moved`; leaving a ball out marks it as
        // potted.
        foreach (int b in gf.ballDic.Keys.Where(b => b != 5))
        {
            body[b.ToString()] = b.ToString();
            body[b + "Pos"] = SendSocket.posToString(b == 3 ? moved : gf.ballDic[b].transform.position, true);
        }
        // The body is nested as a JSON string inside the envelope carrying the change message
        // type.
        string change = new JsonObject { ["msgType"] = (int)Message.change, ["json_object"] = body.ToJsonString() }.ToJsonString();
        // The using block closes bob's connection once the server has acknowledged the call.
        using (bob) bob.Call("smartChange", "change", room, "message", change, "bob");
        Run(phone, "wait 0.5");
        Assert.True(gf.ballDic.ContainsKey(5));

        server.Stop();
        // In game the overlay shows within 1 s of the server stopping.
        Assert.True(Until(phone, () => gf.disConnectLogo.activeSelf, 1));
        server.Start();
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.loginSucess + "\n"), 30));
        Run(phone, "wait 1");
        lock (server) Assert.Contains(server.users["alice"], server.rooms[room].members);
        Assert.True(gf.gameUI.activeSelf);
        Assert.False(gf.otherUI.transform.Find("Break").gameObject.activeSelf);
        Assert.False(gf.gamePlayModel.joinReconnectRoomBool);
        Assert.Equal("bob", gf.playerModelAnother.uid);
        Assert.Equal(PlayerType.Match, gf.playerType);
        // Ball 3 must be within 0.002 of where bob put it.
        Assert.True((gf.ballDic[3].transform.position - moved).magnitude < 0.002f);
        Assert.False(gf.ballDic.ContainsKey(5));
        Assert.True(gf.ballDicRemove.ContainsKey(5));
        Assert.Empty(Player.Exceptions);
    }

    // After a restart: alice's phone stops mid-game; the server gives bob the game by her absence; her next login
    // shows the result she missed
    [Fact]
    public void AliceIsGoneMidGameBobWinsByHerAbsenceAndHerNextLoginShowsTheMissedResult()
    {
        // An absence of 1 s is enough for the server to end the game.
        server.Config["absenceSeconds"] = 1;
        SecondPlayer bob;
        AtTheTable("alice@t1", "bob", true, out bob);
        using (bob)
        {
            GameSmartFoxAndroid.Reset();
            // Take waits up to 5 s for the game-over callback pushed to bob.
            JsonNode over = JsonNode.Parse(bob.Take("smartCallbackGameOver"));
            Assert.Equal("bob", (string)over["winner"]);
            Assert.Equal("1", (string)over["whether_online_status"]);

            // Alice's next login must show the loss screen instead of the home page.
            Boot.LoggedIn("alice@t1");
            GameFactory gf = GameFactory.GetInstance();
            Assert.True(gf.gameoverUI.transform.Find("Fail").gameObject.activeSelf);
            Assert.False(gf.homePageUI.activeSelf);
            Assert.False(gf.otherUI.transform.Find("Break").gameObject.activeSelf);
            Assert.Equal("Bob", gf.playerModelAnother.playerName);
            Assert.Empty(Player.Exceptions);
        }
    }

    // On the missed result: alice cleared the table (炸清) in a gold and then a red-packet game, no 接清: both
    // win screens show the 炸清
    [Fact]
    public void AMissedWinWithZhaQingAndNoJieQingShowsTheZhaQing()
    {
        foreach (int type in new[] { 1, 3 })
        {
            History h = new History { id = type, type = type, mateType = 1, winner = server.users["alice"], loser = server.users["bob"], zhaqing = "1" };
            lock (server) server.users["alice"].history.Add(h);
            Phone phone = Boot.LoggedIn("alice@t1");
            Transform won = GameFactory.GetInstance().gameoverUI.transform.Find(type == 1 ? "Success" : "HBSuccess");
            // The result screen may appear some frames after login, so the test allows up to 3 s.
            Assert.True(Until(phone, () => won.gameObject.activeSelf, 3));
            Assert.True(won.Find("ZhaJieQing").gameObject.activeSelf);
            Assert.Equal(StringConfig.zhaqing, won.Find("ZhaJieQing/Label").GetComponent<UILabel>().text);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AGameStillRunningAtLoginOpensBreakAndGoOnGameRejoinsItsRoom()
    {
        string room;
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            // A second connection as alice joins and is matched alongside bob, then closes, which
            // leaves alice's game running on the server.
            using (SecondPlayer away = new SecondPlayer("alice", "t1"))
            {
                foreach (SecondPlayer p in new[] { away, bob })
                {
                    p.Call("smartJoinReconnectRoom", "yb_room");
                    p.Call("smartExtension", "match", "gameType", "yb_room");
                }
                foreach (SecondPlayer p in new[] { away, bob })
                    p.Call("addUserVariable", "mode_value", "1");
            }
            // The game's room name is read from the server so the phone's room can be compared to
            // it.
            lock (server) room = server.users["alice"].game.name;
            Phone phone = Boot.LoggedIn("alice@t1");
            GameFactory gf = GameFactory.GetInstance();
            // A login while a game is still running opens the Break panel with that game's room.
            Assert.True(gf.otherUI.transform.Find("Break").gameObject.activeSelf);
            Assert.Equal(room, gf.playerModel.roomName);

            // Continuing from Break joins that room as a member and shows the game UI with bob as
            // the opponent.
            phone.Execute("click otherUI/Break GoOnGame_Button");
            phone.Execute("wait 0.2");
            Assert.Equal(room, gf.roomModel.roomNumber);
            Assert.Equal("bob", gf.playerModelAnother.uid);
            Assert.True(gf.gameUI.activeSelf && !gf.homePageUI.activeSelf && !gf.otherUI.transform.Find("Break").gameObject.activeSelf);
            lock (server) Assert.Contains(server.users["alice"], server.rooms[room].members);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void ResumedByAnotherUserTheGameReloadsAndLogsThatUserIn()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        // The resume carries bob's credentials; after 8 s the phone is logged in as bob, and
        // alice's server session is cleared.
        phone.Execute("send SmartFoxCallBack onResume bob@t2");
        phone.Execute("wait 8");
        GameFactory gf = GameFactory.GetInstance();
        Assert.Equal("bob", gf.playerModel.uid);
        Assert.Contains("homePageUI/Room/Title_Bg/UserName: Bob\n", Phone.ScreenText());
        lock (server) Assert.Null(server.users["alice"].session);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ARequestWithoutAnswerShowsTheNoticeAfterTenSecondsAndReloadsTheGame()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        GameFactory gf = GameFactory.GetInstance();
        // Starts the wait notice directly, with no request behind it that could be answered.
        gf.initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
        // Just past the 10 s after which the notice text appears.
        phone.Execute("wait 10.2");
        Assert.Contains("waitSmartCallBack/ChangeScene_Label: (T_T)您的网路状态不佳，页面即将重新载入\n", Phone.ScreenText());
        // A reference to the current home page, taken before the reload.
        GameObject home = gf.homePageUI;
        phone.Execute("wait 8");
        // Unity's == treats a destroyed object as null, so this shows the reload destroyed the old
        // home page; a new one is active and logged in.
        Assert.True(home == null);
        Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);
        Assert.True(GameFactory.GetInstance().gamePlayModel.loginNetWork);
        Assert.Empty(Player.Exceptions);
    }

    /// <summary>
    /// The exit button on the home page and the one under OnClick must both end the run.
    /// </summary>
    [Theory]
    [InlineData("homePageUI/HomePageOnClick")]
    [InlineData("OnClick")]
    public void ExitEndsTheRun(string path)
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click " + path + " Exit_Button");
        Assert.True(phone.Ended);
    }
}
