using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Table;

// Again game: after a red-packet game the players ask the server for another against the same opponent.
[Collection(Boot.Collection)]
public class AgainGameTests : ServerTest
{
    /// <summary>
    /// Parses the payload of bob's or alice's smartCallbackAgainGame callback and reads its
    /// againGame field as an int.
    /// </summary>
    static int Again(SecondPlayer p) { return (int)JsonNode.Parse(p.Take("smartCallbackAgainGame"))["againGame"]; }

    static GameObject Over(string panel) { return GameFactory.GetInstance().gameoverUI.transform.Find(panel).gameObject; }

    // bob gave up a red-packet game; alice, with that much gold, presses AgainGame on her win screen
    Phone AliceWonAndAsksAgain(out SecondPlayer bob, int gold)
    {
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        bob.Call("smartServer", "give_up", GameFactory.GetInstance().roomModel.roomNumber, "loser_user_id", "bob");
        // Set after the give-up and before the click, so the AgainGame gold check sees exactly
        // this amount.
        server.users["alice"].gold = gold;
        // The first wait lets the win screen come up before the click; the last lets the server's
        // answer arrive.
        Run(phone, "wait 0.2", "click gameoverUI/HBSuccess AgainGame_Button", "wait 0.2");
        return phone;
    }

    // bob lost; alice asked first, bob asks from his lose screen: a new game in the same room, alice (the winner) breaks
    [Fact]
    public void BothAskingStartsANewGameWithTheWinnerBreaking()
    {
        SecondPlayer alice;
        Phone phone = AtTheTable("bob@t2", "alice", false, out alice);
        GameFactory f = GameFactory.GetInstance();
        using (alice)
        {
            string room = f.roomModel.roomNumber;
            PlayToTheEnd(phone, alice, false);
            Assert.True(Over("Fail").activeSelf);
            // Alice asks before bob, so bob's click is the second request, the one that starts the
            // new game.
            alice.Call("smartServer", "again_game", room, "user_id", "alice");
            Run(phone, "click gameoverUI AgainGame_Button", "wait 0.2");
            // Alice's callback carries 1 once both have asked.
            Assert.Equal(1, Again(alice));
            Assert.True(f.gameUI.activeSelf);
            Assert.False(f.gameoverUI.activeSelf);
            // The winner of the last game, alice, takes the break.
            Assert.Equal("alice", f.gamePlayModel.changeUserCode);
            Assert.Equal(PlayerType.Match, f.playerType);
            Assert.True(Toasts(phone, StringConfig.secondStrike));
            Assert.Equal(1000, server.users["bob"].gold);
            // the new game is played: its end is a game over again
            PlayToTheEnd(phone, alice, false);
            Assert.True(Over("Fail").activeSelf);
            // The again-game state does not carry over: the second game over does not open the
            // waiting panel.
            Assert.False(Over("WaitPlayerSelectAgainGame").activeSelf);
            Assert.Empty(Player.Exceptions);
        }
    }

    // alice won and asks from the red-packet screen; bob goes back to the match room: she sees OhterExitAgainGame, then her result
    [Fact]
    public void TheOtherLeavingShowsOhterExitAgainGameThenTheResult()
    {
        SecondPlayer bob;
        Phone phone = AliceWonAndAsksAgain(out bob, 5000);
        using (bob)
        {
            Assert.True(Over("WaitPlayerSelectAgainGame").activeSelf);
            Assert.False(Over("HBSuccess").activeSelf);
            // Bob going back to the match room counts as leaving the again game.
            bob.Call("smartJoinRoom", "hb_room");
            Run(phone, "wait 0.2");
            Assert.True(Over("OhterExitAgainGame").activeSelf);
            Assert.False(Over("WaitPlayerSelectAgainGame").activeSelf);
            // OhterExitAgainGame stays for less than 3 s before the result comes.
            Run(phone, "wait 3");
            Assert.False(Over("OhterExitAgainGame").activeSelf);
            Assert.True(Over("Success").activeSelf);
            Assert.False(GameFactory.GetInstance().gameUI.activeSelf);
            Assert.Empty(Player.Exceptions);
        }
    }

    // coinValue's HongBaoAgainGame route: less gold than a red-packet game costs, the toast and no request
    [Fact]
    public void TooLittleGoldForTheRedPacketPriceRefusesTheAgainGame()
    {
        SecondPlayer bob;
        // 499 is one gold short of the 500 that the red-packet button shows in LoginTests.
        Phone phone = AliceWonAndAsksAgain(out bob, 499);
        using (bob)
        {
            Assert.True(Toasts(phone, StringConfig.needMoveGoldAgainGame));
            Assert.True(Over("HBSuccess").activeSelf);
            Assert.False(Over("WaitPlayerSelectAgainGame").activeSelf);
            // Alice's request never went out, so bob asking alone gets no callback.
            bob.Call("smartServer", "again_game", GameFactory.GetInstance().roomModel.roomNumber, "user_id", "bob");
            Assert.False(bob.Has("smartCallbackAgainGame"));
            Assert.Empty(Player.Exceptions);
        }
    }
}
