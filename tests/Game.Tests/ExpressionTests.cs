using System;
using System.IO;
using System.Text.Json.Nodes;
using com.unity3d.player;
using UnityEngine;
using Xunit;
using static Table;

// Around the game: expressions bought with gold and shown to the opponent, the win screens' share,
// giving up from the Break dialog after a restart.
public class ExpressionTests : ServerTest
{
    // runs frames until the condition holds, at most 5 s
    static bool Until(Phone phone, Func<bool> condition)
    {
        // 50 steps of 0.1 s make the 5 s.
        for (int i = 0; i < 50 && !condition(); i++) phone.Execute("wait 0.1");
        // Checked once more after the last step, so the result is the state at the end and not the
        // state before it.
        return condition();
    }

    static void Face(Phone phone, string face)
    {
        // Opens the expression panel, then picks the face; the 0.2 s lets the server's answer come
        // back.
        Run(phone, "click GameUI Expression_Button", "click GameUI/GameUI/Expression " + face, "wait 0.2");
    }

    // Alice's first face asks to buy the pack; bought with gold, her face reaches bob; owned, the next one goes
    // straight; bob's face shows on her screen
    [Fact]
    public void AliceBuysTheExpressionPackWithGoldAndBobSeesHerExpressions()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        GameFactory f = GameFactory.GetInstance();
        using (bob)
        {
            int gold;
            // Alice's gold is read before anything is bought; it is the base for both price
            // checks.
            lock (server) gold = server.users["alice"].gold;
            // The price comes from game type "1" as the client received it at login, so it is not
            // a number fixed in the test.
            int price = int.Parse(f.gameTypeModelDic["1"].emo_buy_value);
            GameObject buy = f.buyToApp.transform.Find("BuyExpression").gameObject;
            Face(phone, "expression_2");
            Assert.True(buy.activeSelf);
            Assert.Contains("buyToApp/BuyExpression/Label: 消耗" + price + "金币", Phone.ScreenText());
            // Before the pack is bought, no face reaches the opponent.
            Assert.False(bob.Has("smartCallbackShowExpression"));

            Run(phone, "click buyToApp/BuyExpression Buy_Button", "wait 0.2");
            Assert.False(buy.activeSelf);
            Assert.Equal("expression_2", bob.Take("smartCallbackShowExpression"));
            // Buying also sends the face that was waiting, and it shows in the "me" slot.
            Assert.Contains("GameUI/GameUI/Expression_Sprite/me: <expression_2>\n", Phone.ScreenText());
            lock (server) Assert.Equal(gold - price, server.users["alice"].gold);

            Run(phone, "wait 3");
            Face(phone, "expression_3");
            Assert.False(buy.activeSelf);
            Assert.Equal("expression_3", bob.Take("smartCallbackShowExpression"));
            // The gold is unchanged: an owned pack is not charged again.
            lock (server) Assert.Equal(gold - price, server.users["alice"].gold);

            bob.Call("smartSendExpression", "emoticon_send_events", "expression_5", "alice");
            Run(phone, "wait 0.5");
            // The opponent's face shows in the "it" slot.
            Assert.Contains("GameUI/GameUI/Expression_Sprite/it: <expression_5>\n", Phone.ScreenText());
            Assert.Empty(Player.Exceptions);
        }
    }

    // coinValue's Expression route: too little gold for the pack is refused with a toast, no buy request goes out
    [Fact]
    public void TooLittleGoldForThePackIsRefusedWithoutABuyRequest()
    {
        Phone phone = Boot.LoggedIn("dave@t4");
        GameFactory f = GameFactory.GetInstance();
        StringWriter calls = new StringWriter();
        // Logging starts after login, so only the calls caused by the buy click are collected.
        lock (server) server.Log = calls;
        // Opens the buy dialog directly, without choosing a face first.
        f.buyToApp.transform.Find("BuyExpression").gameObject.SetActive(true);
        Run(phone, "click buyToApp/BuyExpression Buy_Button");
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.needMoveGoldExpression + "\n")));
        lock (server)
        {
            // The click first asks for the coins; with dave's 50 gold the buy request never
            // follows.
            Assert.Contains("get_gold_and_yb_Info", calls.ToString());
            Assert.DoesNotContain(JsonParse.buyExpressionCmd, calls.ToString());
            Assert.Equal(50, server.users["dave"].gold);
        }
        // Once answered, the coin request leaves no pending purpose behind.
        Assert.Equal(GameNeedCoin.Null, f.gamePlayModel.gameNeedCoin);
        Assert.Empty(Player.Exceptions);
    }

    // Bob gives up a red-packet game: alice's win screen's WeiXinShare calls the activity's share; then a gold
    // game: FLAUNT on her win screen saves the screenshot in the app's data folder and takes it to ShareMatch
    [Fact]
    public void TheRedPacketWinSharesAndTheWinScreensFlauntOpensShareMatchWithTheScreenshot()
    {
        SecondPlayer bob;
        Phone phone = AtTheTable("alice@t1", "bob", true, out bob);
        GameFactory f = GameFactory.GetInstance();
        Transform over = f.gameoverUI.transform;
        using (bob)
        {
            bob.Call("smartServer", "give_up", f.roomModel.roomNumber, "loser_user_id", "bob");
            Run(phone, "wait 0.5");
            Assert.True(over.Find("HBSuccess").gameObject.activeSelf);
            // Only log entries after this index count, so earlier activity calls do not match.
            int shared = UnityPlayer.currentActivity.log.Count;
            Run(phone, "click gameoverUI/HBSuccess WeiXinShare_Button");
            Assert.Equal("share", UnityPlayer.currentActivity.log[shared]);

            Run(phone, "click gameoverUI/HBSuccess Back_Button", "click homePageUI/HomePageOnClick GoldGame_Button", "wait 0.1");
            // Bob joins the gold room, matches and picks mode 1 before alice picks Mode1, so both
            // choices agree.
            bob.Call("smartJoinRoom", "gold_room");
            bob.Call("smartExtension", "match", "gameType", "gold_room");
            bob.Call("addUserVariable", "mode_value", "1");
            Run(phone, "wait 1.2", "click homePageUI/SelectMode Mode1", "wait 2.2");
            bob.Call("smartServer", "give_up", f.roomModel.roomNumber, "loser_user_id", "bob");
            Run(phone, "wait 0.5");
            Assert.True(over.Find("Success").gameObject.activeSelf);
            Run(phone, "click gameoverUI/Success Flaunt_Button", "wait 0.1");
            Assert.True(over.Find("ShareMatch").gameObject.activeSelf);
            Assert.False(over.Find("Success").gameObject.activeSelf);
            Assert.Same(f.screenshotTexture, over.Find("ShareMatch/ScreenShot").GetComponent<UITexture>().mainTexture);
            // Application.persistentDataPath is the data folder that Boot created for this phone.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Screenshot.jpg"))); // the app's writable folder
            Assert.Contains("gameoverUI/ShareMatch/Input/Label: " + StringConfig.shareAPPQuan + "\n", Phone.ScreenText());
            Run(phone, "click gameoverUI/ShareMatch Back_Button");
            Assert.True(over.Find("GameoverBg").gameObject.activeSelf);
            Assert.Empty(Player.Exceptions);
        }
    }

    // A game still running at login: Break's GiveUp gives up the game the client names; bob wins
    [Fact]
    public void GivingUpFromBreakAfterARestartEndsTheGameForBoth()
    {
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            // Alice's old connection enters the red-packet game with bob and is then disposed, so
            // a game is still running when she logs in.
            using (SecondPlayer away = new SecondPlayer("alice", "t1"))
                foreach (SecondPlayer p in new[] { away, bob })
                {
                    p.Call("smartJoinReconnectRoom", "hb_room");
                    p.Call("smartExtension", "match", "gameType", "hb_room");
                }
            Phone phone = Boot.LoggedIn("alice@t1");
            GameFactory f = GameFactory.GetInstance();
            GameObject dialog = f.otherUI.transform.Find("Break").gameObject;
            Assert.True(dialog.activeSelf);
            Run(phone, "click otherUI/Break GiveUp_Button", "wait 0.5");
            Assert.Equal("bob", (string)JsonNode.Parse(bob.Take("smartCallbackGameOver"))["winner"]);
            Assert.False(dialog.activeSelf);
            Assert.True(f.gameoverUI.transform.Find("Fail").gameObject.activeSelf);
            // Giving up from Break is recorded in alice's history as running away.
            lock (server) Assert.True(server.users["alice"].history[0].runAway);
            Assert.Empty(Player.Exceptions);
        }
    }
}
