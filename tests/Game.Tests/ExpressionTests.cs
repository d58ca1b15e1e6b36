using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Table;

// Around the game (J14): expressions bought with gold and shown to the opponent.
public class ExpressionTests : ServerTest
{
    // runs frames until the condition holds, at most 5 s
    static bool Until(Phone phone, Func<bool> condition)
    {
        for (int i = 0; i < 50 && !condition(); i++) phone.Execute("wait 0.1");
        return condition();
    }

    static void Face(Phone phone, string face)
    {
        Run(phone, "click GameUI Expression_Button", "click GameUI/GameUI/Expression " + face, "wait 0.2");
    }

    // J14: alice's first face asks to buy the pack; bought with gold, her face reaches bob; owned, the next one goes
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
            lock (server) gold = server.users["alice"].gold;
            int price = int.Parse(f.gameTypeModelDic["1"].emo_buy_value);
            GameObject buy = f.buyToApp.transform.Find("BuyExpression").gameObject;
            Face(phone, "expression_2");
            Assert.True(buy.activeSelf);
            Assert.Contains("buyToApp/BuyExpression/Label: 消耗" + price + "金币", Phone.ScreenText());
            Assert.False(bob.Has("smartCallbackShowExpression"));

            Run(phone, "click buyToApp/BuyExpression Buy_Button", "wait 0.2");
            Assert.False(buy.activeSelf);
            Assert.Equal("expression_2", bob.Take("smartCallbackShowExpression"));
            Assert.Contains("GameUI/GameUI/Expression_Sprite/me: <expression_2>\n", Phone.ScreenText());
            lock (server) Assert.Equal(gold - price, server.users["alice"].gold);

            Run(phone, "wait 3");
            Face(phone, "expression_3");
            Assert.False(buy.activeSelf);
            Assert.Equal("expression_3", bob.Take("smartCallbackShowExpression"));
            lock (server) Assert.Equal(gold - price, server.users["alice"].gold);

            bob.Call("smartSendExpression", "emoticon_send_events", "expression_5", "alice");
            Run(phone, "wait 0.5");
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
        lock (server) server.Log = calls;
        f.buyToApp.transform.Find("BuyExpression").gameObject.SetActive(true);
        Run(phone, "click buyToApp/BuyExpression Buy_Button");
        Assert.True(Until(phone, () => Phone.ScreenText().Contains("toastUI: " + StringConfig.needMoveGoldExpression + "\n")));
        lock (server)
        {
            Assert.Contains("get_gold_and_yb_Info", calls.ToString());
            Assert.DoesNotContain(JsonParse.buyExpressionCmd, calls.ToString());
            Assert.Equal(50, server.users["dave"].gold);
        }
        Assert.Equal(GameNeedCoin.Null, f.gamePlayModel.gameNeedCoin);
        Assert.Empty(Player.Exceptions);
    }
}
