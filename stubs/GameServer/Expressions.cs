// Game server stand-in: the expression pack (表情包). A user owns it for "allModes" emo_limit_time days once bought
// for emo_buy_value gold (emoticon_buy_events); emoticon_if_available_events answers whether the user owns it;
// emoticon_send_events shows the expression to the user it names (the opponent) as smartCallbackShowExpression.
using System;
using System.Collections.Generic;

public partial class GameServer
{
    // who owns the pack, until when
    readonly Dictionary<User, DateTime> expressionPacks = new Dictionary<User, DateTime>();

    bool OwnsExpressions(User u)
    {
        DateTime until;
        return expressionPacks.TryGetValue(u, out until) && until > DateTime.Now;
    }

    // "1" = the user owns the pack, "0" = not
    [Call("smartExtension", "emoticon_if_available_events")]
    void ExpressionAvailable(Session s, string[] a)
    {
        if (s.user == null) return;
        Answer(s, "smartCallbackExpression", OwnsExpressions(s.user) ? "1" : "0");
    }

    // "1" = bought: the price taken from the gold; "0" = too little gold
    [Call("smartExtension", "emoticon_buy_events")]
    void BuyExpressions(Session s, string[] a)
    {
        if (s.user == null) return;
        int price = int.Parse((string)Config["allModes"]["emo_buy_value"]);
        if (s.user.gold < price)
        {
            Answer(s, "smartCallbackBuyExpression", "0");
            return;
        }
        s.user.gold -= price;
        expressionPacks[s.user] = DateTime.Now.AddDays(int.Parse((string)Config["allModes"]["emo_limit_time"]));
        Answer(s, "smartCallbackBuyExpression", "1");
    }

    // smartSendExpression("emoticon_send_events", expression, uid of the user who sees it)
    [Call("smartSendExpression", "emoticon_send_events")]
    void SendExpression(Session s, string[] a)
    {
        User to;
        if (s.user != null && users.TryGetValue(a[2], out to)) Answer(to.session, "smartCallbackShowExpression", a[1]);
    }
}
