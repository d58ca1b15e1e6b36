/*
 * Logs a phone in against a fresh in-process GameServer and reads the outcome from
 * Phone.ScreenText, a dump of "path: text" lines, and from GameFactory's models. Several tests
 * first seed the server's users, rooms or history under the server lock, so the login burst
 * answers with that state. Each test ends by requiring Player.Exceptions to be empty, so an
 * exception thrown during frames fails the test even when the screen looks right.
 */
using System;
using UnityEngine;
using Xunit;

// Log in and reach the home page, against the in-process game server; the answers of the login burst.
[Collection(Boot.Collection)]
public class LoginTests : ServerTest
{
    [Fact]
    public void AliceLogsInAndTheHomePageShowsHerNameCoinsPricesAndAnEmptyRoomList()
    {
        Boot.LoggedIn("alice@t1");
        string screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Room/Title_Bg/UserName: Alice\n", screen);
        Assert.Contains("homePageUI/Room/Title_Bg/Gold/Label: 5000\n", screen);
        Assert.Contains("homePageUI/Room/Title_Bg/Silver/Label: 3000\n", screen);
        // Each button label joins the price with a StringConfig suffix. On the red-packet button,
        // HBMode comes before the 500 and the gold word follows it.
        Assert.Contains("homePageUI/Message/GoldGame_Button/Label: 100" + StringConfig.gold_minimum + "\n", screen);
        Assert.Contains("homePageUI/Message/SilverGame_Button/Label: 100" + StringConfig.silver_minimum + "\n", screen);
        Assert.Contains("homePageUI/Message/HBGame_Button/Label: " + StringConfig.HBMode + "500" + StringConfig.gold + "\n", screen);
        GameFactory gf = GameFactory.GetInstance();
        Assert.Equal("五局三胜", gf.gameTypeModelDic["5"].gold_title);
        Assert.Equal("alice", gf.playerModel.uid);
        Assert.True(gf.playerModel.download);
        Assert.Empty(gf.roomList);
        // An empty room list builds no rows under Room/Grid.
        Assert.Equal(0, gf.scrollView.transform.Find("Room/Grid").childCount);
        Assert.False(gf.noviceCourse.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ANewUserGetsTheNoviceCourseInsteadOfTheHomePage()
    {
        // carol is a user the server has no course record for, so login opens the novice course
        // and the home page stays hidden.
        Boot.LoggedIn("carol@t3");
        GameFactory gf = GameFactory.GetInstance();
        Assert.True(gf.noviceCourse.activeSelf);
        Assert.False(gf.homePageUI.activeSelf);
        Assert.Contains("carol", Phone.ScreenText());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ALoginWithAnEmptyTokenIsRefusedAndTheToastSaysSo()
    {
        // The part after '@' is empty, and the 4 s of frames give the refusal time to reach the
        // toast. The uid stays "" because no user record is read.
        Phone phone = Boot.Phone("bob@");
        phone.Execute("wait 4");
        Assert.Contains("toastUI: " + StringConfig.loginFail + "\n", Phone.ScreenText());
        Assert.False(GameFactory.GetInstance().gamePlayModel.loginNetWork);
        Assert.Equal("", GameFactory.GetInstance().playerModel.uid);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void BackInTheForegroundTheCoinsAreAskedAgainAndTheTitleShowsThem()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        // The gold changes only on the server. The title shows 777 only after onResume makes the
        // phone ask for coins again. gameNeedCoin staying Null shows this answer was not treated
        // as a pending coin check.
        lock (server) server.users["alice"].gold = 777;
        phone.Execute("send SmartFoxCallBack onResume");
        phone.Execute("wait 0.2");
        Assert.Contains("homePageUI/Room/Title_Bg/Gold/Label: 777\n", Phone.ScreenText());
        Assert.Equal(GameNeedCoin.Null, GameFactory.GetInstance().gamePlayModel.gameNeedCoin);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AnOwnMemoryRoomIsListedFirstAndTheCreateButtonOffersToLeaveIt()
    {
        lock (server)
        {
            User alice = server.users["alice"];
            // The room is keyed by alice's userCode and marked memory. Login then points roomModel
            // at it, lists it as the row named alice, and relabels the create button.
            server.rooms[alice.userCode] = new Room { name = alice.userCode, roomName = "A", roomType = "hb_room", owner = alice, memory = true };
        }
        Boot.LoggedIn("alice@t1");
        GameFactory gf = GameFactory.GetInstance();
        Assert.Equal(MatchType.hb_room, gf.roomModel.roomType);
        Assert.Equal(gf.playerModel.userCode, gf.roomModel.roomNumber);
        string screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Room/CreateRoom_Button/Label: 退出房间\n", screen);
        Assert.Contains("Room/Grid/alice/RoomName_Label: A\n", screen);
        Assert.Contains("Room/Grid/alice/JoinRoom_Button/Label: 自由练习\n", screen);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AnUnseenLastResultOpensTheGameOverScreenWithTheOpponentFromIt()
    {
        lock (server)
        {
            User alice = server.users["alice"];
            // dave is never added to server.users and lives only in the history record. The phone
            // still takes the opponent's name and winnerUsercode from the record, and gameMode "3"
            // from its mateType.
            User dave = new User { name = "dave", userCode = "100009", playerName = "Dave", sex = 1, photo = "" };
            alice.history.Add(new History { type = 1, mateType = 3, winner = dave, loser = alice, winner_result = 1 });
        }
        Boot.LoggedIn("alice@t1");
        GameFactory gf = GameFactory.GetInstance();
        Assert.True(gf.gameoverUI.activeSelf);
        Assert.False(gf.homePageUI.activeSelf);
        Assert.Equal("Dave", gf.playerModelAnother.playerName);
        Assert.Equal("dave", gf.gamePlayModel.winnerUsercode);
        Assert.Equal("3", gf.gamePlayModel.gameMode);
        Assert.Empty(Player.Exceptions);
    }
}
