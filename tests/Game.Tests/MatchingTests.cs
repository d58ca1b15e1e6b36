/*
 * Runs match flows in which bob, a SecondPlayer on his own connection, enters a match room before
 * alice's phone logs in and presses a home-page button, so the server pairs her with him. Each
 * test interleaves bob.Call requests and bob.Take reads of his callbacks with the phone's frames
 * to drive the mode choice, the timers and the table setup. AssertTableWithBob is the shared end
 * state: both names on the match title, the second-strike toast, and alice as the Match player.
 * The last test skips the server and feeds JsonParse.coinValue coin answers directly.
 */
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Gold, silver, red-packet and activity matches against the in-process game server. Bob is the second player
// (a second connection); he waits in the match room first, so he breaks.
[Collection(Boot.Collection)]
public class MatchingTests : ServerTest
{
    // alice logs in, presses a button of the Message panel and the phone runs on for a while
    static Phone AlicePresses(string button, string seconds)
    {
        // seconds is passed into the wait command as text, so callers give it as a string such as
        // "1.1".
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/HomePageOnClick " + button);
        phone.Execute("wait " + seconds);
        return phone;
    }

    static SecondPlayer BobWaitsIn(string room)
    {
        SecondPlayer bob = new SecondPlayer("bob", "t2");
        bob.Call("smartJoinRoom", room);
        // The activity room matches through smartMatchActivity with team code team7 instead of the
        // match extension. Alice's login string must carry the same team code.
        if (room == "activity_room") bob.Call("smartMatchActivity", "team_math", "team7");
        else bob.Call("smartExtension", "match", "gameType", room);
        return bob;
    }

    static void AssertTableWithBob(string screen)
    {
        Assert.Contains("GameUI/GameUI/Match_Title/MyData/UserName: Alice\n", screen);
        Assert.Contains("GameUI/GameUI/Match_Title/OtherData/UserName: Bob\n", screen);
        // Alice gets the second-strike toast and the Match player type because bob, who waited
        // first, breaks.
        Assert.Contains("toastUI: " + StringConfig.secondStrike + "\n", screen);
        Assert.False(GameFactory.GetInstance().homePageUI.activeSelf);
        Assert.Equal(PlayerType.Match, GameFactory.GetInstance().playerType);
    }

    [Fact]
    public void GoldMatchShowsBobsHeadThenTheModeChoiceAndWithDifferentChoicesTheDefaultModeThenTheTable()
    {
        using (SecondPlayer bob = BobWaitsIn("gold_room"))
        {
            Phone phone = AlicePresses("GoldGame_Button", "0.1");
            string screen = Phone.ScreenText();
            Assert.Contains("homePageUI/Matching/HeadRound/OtherHead: [man]\n", screen);
            Assert.DoesNotContain("homePageUI/Message/", screen);
            Assert.Equal("Alice", (string)JsonNode.Parse(bob.Take("smartCallbackOtherUserAttribute"))["playerName"]);
            // The room number from bob's match response is compared later with the phone's
            // roomModel and playerModel, which proves both sides ended in the same room.
            string room = (string)JsonNode.Parse(bob.Take("smartCallbackMatchResponse"))["roomNumber"];

            phone.Execute("wait 1");
            Assert.Contains("homePageUI/SelectMode/Mode2_Label: 三局两胜(至少需300)\n", Phone.ScreenText());
            // bob chooses 1 before alice clicks Mode2, so the choices differ. ModeTip shows
            // gameModeAtypism and bob is told "1". Replace turns newlines into "\n" because the
            // screen dump escapes newlines inside a label.
            bob.Call("addUserVariable", "mode_value", "1");
            phone.Execute("click homePageUI/SelectMode Mode2");
            phone.Execute("wait 0.1");
            Assert.Contains("homePageUI/GameModeShow/ModeTip: " + StringConfig.gameModeAtypism.Replace("\n", "\\n") + "\n", Phone.ScreenText());
            Assert.Equal("1", bob.Take("smartCallbackMode"));

            // The table appears only after another 2.1 s. By then the game runs in mode "1", not
            // the mode alice clicked.
            phone.Execute("wait 2.1");
            AssertTableWithBob(Phone.ScreenText());
            GameFactory gf = GameFactory.GetInstance();
            Assert.Equal("1", gf.gamePlayModel.gameMode);
            Assert.Equal(room, gf.roomModel.roomNumber);
            Assert.Equal(room, gf.playerModel.roomName);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void WhenBothChooseTheSameModeTheGameIsPlayedInIt()
    {
        using (SecondPlayer bob = BobWaitsIn("yb_room"))
        {
            Phone phone = AlicePresses("SilverGame_Button", "1.1");
            // bob chooses 5 and alice's Mode3 sends the same value, so bob is told "5" and that
            // mode stands.
            bob.Call("addUserVariable", "mode_value", "5");
            phone.Execute("click homePageUI/SelectMode Mode3");
            Assert.Equal("5", bob.Take("smartCallbackMode"));
            phone.Execute("wait 0.1");
            Assert.Contains("homePageUI/GameModeShow/ModeTip: 五局三胜(至少需500)\n", Phone.ScreenText());
            Assert.Equal("5", GameFactory.GetInstance().gamePlayModel.gameMode);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void WhenBobDoesNotChooseInTimeAlicesChoiceGivesWayToTheDefaultMode()
    {
        // The server's choice window is cut to 1 s and bob never chooses. Alice's Mode3 click then
        // comes back to both as the default mode "1".
        server.Config["modeChoiceSeconds"] = 1.0;
        using (SecondPlayer bob = BobWaitsIn("yb_room"))
        {
            Phone phone = AlicePresses("SilverGame_Button", "1.1");
            phone.Execute("click homePageUI/SelectMode Mode3");
            Assert.Equal("1", bob.Take("smartCallbackMode"));
            phone.Execute("wait 0.1");
            Assert.Contains("homePageUI/GameModeShow/ModeTip: " + StringConfig.gameModeAtypism.Replace("\n", "\\n") + "\n", Phone.ScreenText());
            Assert.Equal("1", GameFactory.GetInstance().gamePlayModel.gameMode);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void RedPacketMatchOpensTheTableWithoutModeChoiceAndTheServerCountsTheTurnDown()
    {
        using (SecondPlayer bob = BobWaitsIn("hb_room"))
        {
            Phone phone = AlicePresses("HBGame_Button", "1.2");
            AssertTableWithBob(Phone.ScreenText());
            GameFactory gf = GameFactory.GetInstance();
            Assert.Equal("1", gf.gamePlayModel.gameMode);
            Assert.Equal("1", gf.playerModel.gameMode);

            // the turn timer runs in real time, one push a second
            Player.RealTimeScale = 1;
            phone.Execute("wait 1.5");
            // After 1.5 s of real time, both models show the same countdown, which has fallen from
            // its start into 25–29.
            Assert.InRange(gf.playerModel.roundTime, 25, 29);
            Assert.Equal(gf.playerModel.roundTime, gf.playerModelAnother.roundTime);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void AnActivityUserIsMatchedWithBobOfTheSameTeamCodeRightAfterLogin()
    {
        using (SecondPlayer bob = BobWaitsIn("activity_room"))
        {
            // The team code follows "@@" in the login string. No button is pressed, so the match
            // with bob comes from login alone.
            Boot.LoggedIn("alice@t1@@team7");
            AssertTableWithBob(Phone.ScreenText());
            Assert.Equal(MatchType.activity_room, GameFactory.GetInstance().gamePlayModel.matchType);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void ExitMatchWhileWaitingReturnsToTheMessagePanelAndBobFindsNobody()
    {
        Phone phone = AlicePresses("GoldGame_Button", "0.1");
        GameFactory gf = GameFactory.GetInstance();
        Assert.True(gf.homePageUI.transform.Find("Matching").gameObject.activeSelf);
        phone.Execute("click homePageUI/HomePageOnClick ExitMatch_Button");
        phone.Execute("wait 0.1");
        Assert.True(gf.homePageUI.transform.Find("Message").gameObject.activeSelf);
        Assert.False(gf.homePageUI.transform.Find("Matching").gameObject.activeSelf);
        // bob enters gold_room only after alice has left the match. He gets no match response, and
        // the server has moved her back to the lobby.
        using (SecondPlayer bob = BobWaitsIn("gold_room"))
            Assert.False(bob.Has("smartCallbackMatchResponse"));
        lock (server) Assert.Equal("lobby", server.users["alice"].room.name);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TooFewCoinsRefuseTheMatchWithTheToastOfItsCoinAndAnotherButtonsAnswerStartsNone()
    {
        Phone phone = Boot.LoggedIn("dave@t4");
        phone.Execute("click homePageUI/HomePageOnClick GoldGame_Button");
        // dave's coins are too few, so the refusal toast is already on screen without any wait and
        // the matching panel stays hidden.
        Assert.Contains("toastUI: " + StringConfig.needMoveGoldMatching + "\n", Phone.ScreenText());
        GameFactory gf = GameFactory.GetInstance();
        GameObject matching = gf.homePageUI.transform.Find("Matching").gameObject;
        Assert.False(matching.activeSelf);

        // Each call sets the pending coin need and button, then gives coinValue a coin answer as
        // the server would send it.
        Action<GameNeedCoin, UseCoinButton, string> coins = (need, button, json) =>
        {
            gf.gamePlayModel.gameNeedCoin = need;
            gf.gamePlayModel.useCoinButton = button;
            JsonParse.coinValue(json);
        };
        // Silver 99 is refused for SilverMode1 and gold 499 for HongBaoMode. Each refusal adds its
        // own toast, which gives three toasts with the gold one from the click.
        coins(GameNeedCoin.SilverMode1, UseCoinButton.SilverGame_Button, "{\"gold\":5000,\"silver\":99}");
        coins(GameNeedCoin.HongBaoMode, UseCoinButton.HongBaoGame_Button, "{\"gold\":499,\"silver\":5000}");
        Assert.Equal(new[] { StringConfig.needMoveGoldMatching, StringConfig.needMoveSilverMatching, StringConfig.needMoveHBMatching }, gf.toastString);
        // The coins are plenty, but the JoinRoom_Botton button starts no match and adds no toast.
        coins(GameNeedCoin.GoldMode1, UseCoinButton.JoinRoom_Botton, "{\"gold\":5000,\"silver\":5000}");
        Assert.False(matching.activeSelf);
        Assert.Equal(3, gf.toastString.Count);
        // Silver 100 is accepted even with 0 gold, so 99 and 100 bracket the silver minimum.
        // Matching opens in the yb_room type.
        coins(GameNeedCoin.SilverMode1, UseCoinButton.SilverGame_Button, "{\"gold\":0,\"silver\":100}");
        Assert.True(matching.activeSelf);
        Assert.Equal(MatchType.yb_room, gf.gamePlayModel.matchType);
        Assert.Empty(Player.Exceptions);
    }
}
