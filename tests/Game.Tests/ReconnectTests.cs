using System;
using UnityEngine;
using Xunit;

// J18/J19: the server lost and back, a game still running at login, the app resumed by another user, a request
// that is never answered, the exits.
public class ReconnectTests : ServerTest
{
    // runs frames until the condition holds, at most that long
    static bool Until(Phone phone, Func<bool> condition, float seconds)
    {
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
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.loginFail + "\n"), 11));
        Assert.False(gf.disConnectLogo.activeSelf);

        server.Start();
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.loginSucess + "\n"), 21));
        Assert.False(gf.disConnectLogo.activeSelf);
        Assert.True(gf.gamePlayModel.loginNetWork);
        lock (server) Assert.Same(server.rooms["lobby"], server.users["alice"].room);
        Assert.Contains("homePageUI/Room/Title_Bg/UserName: Alice\n", Phone.ScreenText());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AGameStillRunningAtLoginOpensBreakAndGoOnGameRejoinsItsRoom()
    {
        string room;
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            using (SecondPlayer away = new SecondPlayer("alice", "t1"))
                foreach (SecondPlayer p in new[] { away, bob })
                {
                    p.Call("smartJoinReconnectRoom", "yb_room");
                    p.Call("smartExtension", "match", "gameType", "yb_room");
                }
            lock (server) room = server.users["alice"].game.name;
            Phone phone = Boot.LoggedIn("alice@t1");
            GameFactory gf = GameFactory.GetInstance();
            Assert.True(gf.otherUI.transform.Find("Break").gameObject.activeSelf);
            Assert.Equal(room, gf.playerModel.roomName);

            phone.Execute("click otherUI/Break GoOnGame_Button");
            phone.Execute("wait 0.2");
            Assert.True(gf.gamePlayModel.joinReconnectRoomBool);
            Assert.Equal(room, gf.roomModel.roomNumber);
            lock (server) Assert.Contains(server.users["alice"], server.rooms[room].members);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void ResumedByAnotherUserTheGameReloadsAndLogsThatUserIn()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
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
        gf.initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
        phone.Execute("wait 10.2");
        Assert.Contains("waitSmartCallBack/ChangeScene_Label: (T_T)您的网路状态不佳，页面即将重新载入\n", Phone.ScreenText());
        GameObject home = gf.homePageUI;
        phone.Execute("wait 8");
        Assert.True(home == null);
        Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);
        Assert.True(GameFactory.GetInstance().gamePlayModel.loginNetWork);
        Assert.Empty(Player.Exceptions);
    }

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
