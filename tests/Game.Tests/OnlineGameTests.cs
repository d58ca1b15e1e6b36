using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Table;

// An online game against the in-process game server. The phone's player waits in the match room first, so
// it breaks, or the second player does; the other side is a SecondPlayer.
[Collection(Boot.Collection)]
public class OnlineGameTests : ServerTest
{
    /// <summary>
    /// The three clicks of one shot, in this order: look down, ready, strike.
    /// </summary>
    static readonly string[] Shot = { "click OnClick LookDown_Button", "click OnClick ReadHit_Button", "click OnClick Strike_Button" };

    /// <summary>
    /// The message's "json_object" field is itself a JSON string, so it is parsed a second time.
    /// </summary>
    static JsonObject Body(string message) { return JsonNode.Parse((string)JsonNode.Parse(message)["json_object"]).AsObject(); }

    // From real shots: alice's break pots nothing but sends four balls to the rails, a legal break: the plain turn
    // change, bob's turn; his phone replays it to the same table; his shot drops ball 5 into the left side pocket (Pot
    // takes it off the table) after hitting a stripe first: the turn passes back
    [Fact]
    public void AlicesLegalBreakReplaysOnBobsTableAndBobsPotOfTheOtherGroupPassesTheTurnBack()
    {
        SecondPlayer bob;
        // True puts alice in the match room first, so she breaks.
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        GameFactory f = GameFactory.GetInstance();
        List<string> sent = new List<string>();
        Dictionary<int, Vector3> alicesTable;
        using (bob)
        {
            Assert.Equal(PlayerType.Batter, f.playerType);
            // This drag aims the cue before the shot.
            Run(phone, "touch down 375 534", "touch move 380 540", "touch up 380 540");
            Run(phone, Shot);
            Assert.True(Toasts(phone, StringConfig.changGui));
            // Alice's three messages are taken in the order sent; the third carries the turn
            // change.
            for (int i = 0; i < 3; i++) sent.Add(bob.Take("smartCallbackServer"));
            Assert.Equal(new[] { 8, 2, 3 }, sent.Select(m => (int)JsonNode.Parse(m)["msgType"]));
            Assert.Equal("Common", (string)Body(sent[2])["change"]);
            Assert.Equal("bob", (string)Body(sent[2])["userCode"]);
            Assert.Equal(PlayerType.Match, f.playerType);
            Assert.Empty(f.ballDicRemove);
            // Alice's resting positions are kept to compare with bob's replay on his table.
            alicesTable = f.ballDic.ToDictionary(b => b.Key, b => b.Value.transform.position);
            Assert.Empty(Player.Exceptions);
        }

        SecondPlayer alice;
        phone = AtTheTable("bob@t2", "alice", false, out alice);
        using (alice)
        {
            f = GameFactory.GetInstance();
            string room = f.roomModel.roomNumber;
            // each message as alice sent it: a change once her balls had stopped
            Action<int> send = i => alice.Call("smartServer", "server_message", room, "message", sent[i]);
            // The first two messages replay the shot. The change is sent only after "wait 8", as
            // alice sent it once her balls had stopped.
            send(0); send(1); Run(phone, "wait 8"); send(2);
            Assert.True(Toasts(phone, StringConfig.changGuiOther));
            Assert.Equal(PlayerType.Batter, f.playerType);
            // Each ball must end within 0.002 of where it rested on alice's table.
            foreach (int b in alicesTable.Keys)
                Assert.True((alicesTable[b] - f.ballDic[b].transform.position).magnitude < 0.002f, "ball " + b + " at " + f.ballDic[b].transform.position + ", alice's at " + alicesTable[b]);
            Run(phone, "wait 1", "touch down 500 900", "touch move 360 900", "touch up 360 900");
            Run(phone, Shot);
            Assert.True(Toasts(phone, StringConfig.changGui));
            Transform five = f.ballDicRemove[5].transform;
            // An x near 0 and a z past leftTopHoleZ put ball 5 in the left side pocket.
            Assert.True(Mathf.Abs(five.position.x) < 0.1f && five.position.z > Config.leftTopHoleZ);
            // The first message is skipped; the second carries the change.
            alice.Take("smartCallbackServer");
            JsonObject change = Body(alice.Take("smartCallbackServer"));
            Assert.Equal("Common", (string)change["change"]);
            Assert.Equal("alice", (string)change["userCode"]);
            // The potted ball 5 is not a key of the change.
            Assert.False(change.ContainsKey("5"));
            Assert.Equal(PlayerType.Match, f.playerType);
            Assert.Empty(Player.Exceptions);
        }
    }

    // the change bob was sent ("Null": alice keeps the turn), the toasts on both phones, the cue ball in hand after a
    // foul, the cue for bob after a plain miss, the potted object balls off the table but a black 8 on the break; bob's
    // phone gets the change alice's phone sent
    [Theory]
    [InlineData(false, -1, 0, "", "LineFreeBall", "开球犯规，对方获得线后自由球", "对方开球犯规，\n您获得线后自由球")]
    [InlineData(false, 1, 4, "", "Common", "常规击球，交换击球权", "该你击球了")]
    [InlineData(false, 1, 0, "9", "Null", "", "")]
    [InlineData(false, 1, 0, "8", "Common", "常规击球，交换击球权", "该你击球了")]
    [InlineData(false, 1, 0, "8 9", "Common", "常规击球，交换击球权", "该你击球了")]
    [InlineData(false, 1, 0, "8 0", "LineFreeBall", "开球犯规，对方获得线后自由球", "对方开球犯规，\n您获得线后自由球")]
    [InlineData(true, 1, 0, "1 0", "FreeBall", "击球犯规，\n对方获得自由球", "对方击球犯规，\n您获得自由球")]
    [InlineData(true, 8, 0, "9", "FreeBall", "击球犯规，\n对方获得自由球", "对方击球犯规，\n您获得自由球")]
    public void PotsOutcomeReachesBobAndPassesOrKeepsTheTurn(bool broken, int first, int cushions, string potted, string change, string toast, string bobsToast)
    {
        string message;
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        using (bob)
        {
            GameFactory f = GameFactory.GetInstance();
            // An empty "potted" gives no balls, because RemoveEmptyEntries drops the empty entry.
            int[] balls = potted.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            // The arguments are: broken, the shooter's group, the first ball hit, the cushions
            // reached, and the potted balls.
            Judge(phone, broken, PoolEightBallSort.Null, first, cushions, balls);
            // a black 8 on the break goes back to the table
            if (potted.StartsWith("8")) Assert.Equal(new Vector3(0.7f, Config.ballHigh, 0), f.ballDic[8].transform.position);
            // The cue ball 0 and the black 8 never stay in ballDicRemove; only the other potted
            // balls leave the table.
            Assert.Equal(balls.Where(b => b != 0 && b != 8), f.ballDicRemove.Keys);
            if (toast != "") Assert.True(Toasts(phone, toast));
            message = bob.Take("smartCallbackServer");
            JsonObject sent = Body(message);
            Assert.Equal(change, (string)sent["change"]);
            // userCode names who shoots next: alice keeps the turn only on "Null".
            Assert.Equal(change == "Null" ? "alice" : "bob", (string)sent["userCode"]);
            Assert.Equal(change == "Null" ? PlayerType.Batter : PlayerType.Match, f.playerType);
            // On both free-ball changes the cue ball is placed at (-1.2, ballHigh, 0).
            if (change.EndsWith("FreeBall")) Assert.Equal(new Vector3(-1.2f, Config.ballHigh, 0), f.ballDic[0].transform.position);
            Assert.Empty(Player.Exceptions);
        }
        SecondPlayer alice;
        phone = AtTheTable("bob@t2", "alice", false, out alice);
        using (alice)
        {
            GameFactory f = GameFactory.GetInstance();
            // Alice's side relays the exact message alice's phone sent, so bob's phone sees the
            // same change.
            alice.Call("smartServer", "server_message", f.roomModel.roomNumber, "message", message);
            if (bobsToast != "") Assert.True(Toasts(phone, bobsToast));
            Run(phone, "wait 0.5");
            Assert.Equal(change == "Null" ? PlayerType.Match : PlayerType.Batter, f.playerType);
            // The cue is shown on bob's phone only after a plain "Common" change; after a foul he
            // places the ball first.
            Assert.Equal(change == "Common", f.cueObj.activeSelf);
            if (change.EndsWith("FreeBall")) Assert.Equal(new Vector3(-1.2f, Config.ballHigh, 0), f.ballDic[0].transform.position);
            Assert.Empty(Player.Exceptions);
        }
    }

    // a foul for first hitting a ball behind the line: the balls potted on it leave the table all the same
    [Fact]
    public void BallsPottedOnALineFreeFoulLeaveTheTable()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        using (bob)
        {
            // The line-free rule is switched on for this game before the shot is judged.
            GameFactory.GetInstance().gamePlayModel.lineFreeRuleBool = true;
            Judge(phone, true, PoolEightBallSort.Null, 1, 0, 9);
            Assert.Equal(new[] { 9 }, GameFactory.GetInstance().ballDicRemove.Keys);
            Assert.Equal("FreeBall", (string)Body(bob.Take("smartCallbackServer"))["change"]);
        }
    }

    [Fact]
    public void TheFirstLegalPotChoosesTheColoursOnBothScreens()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        string chosen;
        using (bob)
        {
            Judge(phone, true, PoolEightBallSort.Null, 1, 0, 1);
            chosen = bob.Take("smartCallbackServer");
            // The colour choice arrives before the turn message, which is "Null", so alice keeps
            // the turn.
            Assert.Equal("StripeBall", (string)Body(chosen)["chooseColor"]);
            Assert.Equal("Null", (string)Body(bob.Take("smartCallbackServer"))["change"]);
            Run(phone, "wait 0.1");
            Assert.Equal(PlayerType.Batter, GameFactory.GetInstance().playerType);
            // The order is mine, then the other's; on bob's phone the same two sprites swap.
            Assert.Equal(new[] { "sort_quan", "sort_hua" }, BallSorts());
        }
        SecondPlayer alice;
        phone = AtTheTable("bob@t2", "alice", false, out alice);
        using (alice)
        {
            alice.Call("smartServer", "server_message", GameFactory.GetInstance().roomModel.roomNumber, "message", chosen);
            Run(phone, "wait 0.1");
            Assert.Equal(PoolEightBallSort.StripeBall, GameFactory.GetInstance().playerModel.sort);
            Assert.Equal(new[] { "sort_hua", "sort_quan" }, BallSorts());
            Assert.Empty(Player.Exceptions);
        }
    }

    // the groups' sprites shown for me and for the other
    static string[] BallSorts()
    {
        Transform title = GameFactory.GetInstance().gameUI.transform.Find("GameUI/Match_Title");
        // A hidden Ball_Sort gives "", so a side with no group shown compares as empty.
        return new[] { "MyData", "OtherData" }.Select(d => title.Find(d + "/Ball_Sort")).Select(t => t.gameObject.activeSelf ? t.GetComponent<UISprite>().spriteName : "").ToArray();
    }

    // alice at a gold-room table against bob, both chose the best of three
    static Phone InABestOfThree(out SecondPlayer bob)
    {
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob, "gold_room");
        // Bob picks a mode value of 3 before alice clicks Mode2; "wait 2.2" lets the mode settle
        // before play.
        bob.Call("addUserVariable", "mode_value", "3");
        Run(phone, "click homePageUI/SelectMode Mode2", "wait 2.2");
        return phone;
    }

    [Fact]
    public void ABestOfThreeEndsWithTheWinScreenForTheWinnerTheLoseScreenForTheLoserAndTheConfiguredCoins()
    {
        SecondPlayer bob;
        Phone phone = InABestOfThree(out bob);
        GameFactory f = GameFactory.GetInstance();
        using (bob)
        {
            // Bob is told the mode agreed for both: "3".
            Assert.Equal("3", bob.Take("smartCallbackMode"));
            string room = f.roomModel.roomNumber;
            // rack 1: alice pots the 8 after her group; rack 2 goes to bob; the score stays on the re-racked table
            Judge(phone, true, PoolEightBallSort.SolidBall, 8, 0, 8);
            JsonNode rack = JsonNode.Parse(bob.Take("smartCallbackRoundOver"));
            Assert.Equal("alice", (string)rack["roundUserCode"]);
            Run(phone, "wait 0.1");
            Assert.Contains("Match_Title/Score: 1:0\n", Phone.ScreenText());
            // The next rack starts on a full table of 16 balls while the score stays.
            Assert.Equal(16, f.ballDic.Count);
            // Bob's side reports that bob won the second rack, and the server counts one win for
            // him.
            bob.Call("smartRoundOver", room, "bob");
            Assert.Equal(1, (int)JsonNode.Parse(bob.Take("smartCallbackRoundOver"))["wins"]["bob"]);
            Run(phone, "wait 0.1");
            Assert.Contains("Match_Title/Score: 1:1\n", Phone.ScreenText());
            Assert.Equal(PlayerType.Match, f.playerType);
            // rack 3 and the game: alice wins 540 gold after paying 300, bob paid 300
            PlayToTheEnd(phone, bob, true);
            JsonNode over = JsonNode.Parse(bob.Take("smartCallbackGameOver"));
            Assert.Equal("alice", (string)over["winner"]);
            Assert.Equal(1700, (int)over["gold"]);
            // The deciding rack sends only the game over, with no round over.
            Assert.False(bob.Has("smartCallbackRoundOver"));
            Assert.True(f.gameoverUI.transform.Find("Success").gameObject.activeSelf);
            Assert.False(f.gameoverUI.transform.Find("Fail").gameObject.activeSelf);
            Assert.Contains("gameoverUI/Success/Gold_Bg/Add_Label: +540\n", Phone.ScreenText());
            Assert.Equal(5240, f.playerModel.gold);
            History h = server.users["bob"].history.Single();
            Assert.Same(h, server.users["alice"].history.Single());
            // The single history row is shared by both users: type 1, mateType 3, award 540,
            // expend 300.
            Assert.Equal(new object[] { "alice", "bob", 1, 3, 540, 300 }, new object[] { h.winner.name, h.loser.name, h.type, h.mateType, h.winner_award_value, h.loser_expend_value });
            Assert.Empty(Player.Exceptions);
        }
        // bob's phone loses a red-packet game: the lose screen, the red packet's price paid
        SecondPlayer alice;
        phone = AtTheTable("bob@t2", "alice", false, out alice);
        using (alice)
        {
            f = GameFactory.GetInstance();
            PlayToTheEnd(phone, alice, false);
            Assert.True(f.gameoverUI.transform.Find("Fail").gameObject.activeSelf);
            Assert.False(f.gameoverUI.transform.Find("HBSuccess").gameObject.activeSelf);
            Assert.False(f.gameUI.activeSelf);
            Assert.Equal(1200, f.playerModel.gold);
            Assert.Empty(Player.Exceptions);
        }
    }

    [Fact]
    public void WhoLetsTheTurnTimeRunOutLosesTheTurnOnBothSides()
    {
        // A one-second turn limit makes the time run out without a shot.
        server.Config["turnSeconds"] = 1;
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        using (bob)
        {
            // At a real time scale of 1, the turn timer runs out within the wait for the toast.
            Player.RealTimeScale = 1;
            Assert.True(Toasts(phone, StringConfig.changeStrike_NotServeCueBall_ToPlayer));
            Assert.Equal(PlayerType.Match, GameFactory.GetInstance().playerType);
            // A timed-out turn passes with the cue ball behind the line, as a line free ball.
            Assert.Equal(Change.LineFreeBall, GameFactory.GetInstance().change);
            // The callback carries the next shooter under "date".
            Assert.Equal("bob", (string)JsonNode.Parse(bob.Take("smartCallbackChangeStrikeUser"))["date"]["userCode"]);
            Assert.Empty(Player.Exceptions);
        }
    }

    // Give up: the back button opens GameGiveUp, GoOnGame closes it; giving up ends the game for both: the lose
    // screen on the phone, the win for bob, alice's history marks her run away
    [Fact]
    public void GivingUpLosesTheGameAndTheOpponentWins()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        GameFactory f = GameFactory.GetInstance();
        using (bob)
        {
            GameObject giveUp = f.otherUI.transform.Find("GameGiveUp").gameObject;
            // Execute returns "" when the click goes through.
            Assert.Equal("", phone.Execute("click OnClick BackHomePage_Button"));
            Assert.True(giveUp.activeSelf);
            Run(phone, "click otherUI/GameGiveUp GoOnGame_Button", "wait 0.5");
            Assert.False(giveUp.activeSelf);
            Assert.True(f.gameUI.transform.Find("GameUI").gameObject.activeSelf);
            Assert.Equal("", phone.Execute("click OnClick BackHomePage_Button"));
            Assert.True(giveUp.activeSelf);
            Run(phone, "click otherUI/GameGiveUp GiveUp_Button", "wait 0.5");
            Assert.Equal("bob", (string)JsonNode.Parse(bob.Take("smartCallbackGameOver"))["winner"]);
            Assert.True(f.gameoverUI.transform.Find("Fail").gameObject.activeSelf);
            Assert.False(giveUp.activeSelf);
            Assert.True(server.users["alice"].history.Single().runAway);
            Assert.Empty(Player.Exceptions);
        }
    }

    // Follow from the win screen: bob, not followed yet, keeps the button; Follow follows him and hides it
    [Fact]
    public void FollowingTheLoserFromTheWinScreenHidesTheButton()
    {
        SecondPlayer bob;
        Phone phone = InABestOfThree(out bob);
        GameFactory f = GameFactory.GetInstance();
        using (bob)
        {
            // Bob gives up through the server, so alice's phone gets the win screen without a
            // shot.
            bob.Call("smartServer", "give_up", f.roomModel.roomNumber, "loser_user_id", "bob");
            Run(phone, "wait 0.5");
            GameObject follow = f.gameoverUI.transform.Find("Success/Follow_Button").gameObject;
            Assert.True(follow.activeSelf);
            Run(phone, "click gameoverUI/Success Follow_Button");
            Assert.True(Toasts(phone, StringConfig.followSuccess));
            Assert.False(follow.activeSelf);
            Assert.Equal(new[] { "bob" }, server.users["alice"].follows);
            Assert.Empty(Player.Exceptions);
        }
    }
}
