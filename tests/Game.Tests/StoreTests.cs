using System;
using com.unity3d.player;
using UnityEngine;
using Xunit;

// Gold_Add hands over to the app's store; when the store closes the app resumes and the coins are asked again.
[Collection(Boot.Collection)]
public class StoreTests : ServerTest
{
    string BuyGold(Phone phone)
    {
        phone.Execute("click homePageUI/HomePageOnClick Gold_Add");
        phone.Execute("wait 0.2");
        // The last entry the store wrote to the activity's log.
        return UnityPlayer.currentActivity.log[^1];
    }

    [Fact]
    public void GoldAddGoesToTheStoreAndAfterItClosesTheTitleShowsTheServersGold()
    {
        Phone phone = Boot.Phone("alice@t1");
        phone.Execute("wait 5");
        Assert.Equal("store gold unpaid", BuyGold(phone));
        // The trailing "\n" keeps 5000 from matching the start of a longer number.
        Assert.Contains("homePageUI/Room/Title_Bg/Gold/Label: 5000\n", Phone.ScreenText());

        // a paid purchase: the store's backend credits alice on the server
        UnityPlayer.currentActivity.storePays = item => { lock (server) server.users["alice"].gold += 6000; return true; };
        Assert.Equal("store gold paid", BuyGold(phone));
        Assert.Contains("homePageUI/Room/Title_Bg/Gold/Label: 11000\n", Phone.ScreenText());
        Assert.Equal(11000, GameFactory.GetInstance().playerModel.gold);
        Assert.Empty(Player.Exceptions);
    }
}
