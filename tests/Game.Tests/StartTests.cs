using UnityEngine;
using Xunit;

// The start: loading scene, game scene, home page; with no game server the overlay and the toasts say so.
[Collection(Boot.Collection)]
public class StartTests
{
    [Fact]
    public void HomePageComesUpAndWithoutServerTheOverlayAsksToReconnect()
    {
        Phone phone = Boot.Phone("alice@t1");
        phone.Execute("wait 3");
        string screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Message/Gold/Label: 0", screen);
        Assert.Contains("homePageUI/Room/SearchRoom/InputRoomNum/Label: " + StringConfig.inputRoomName, screen);
        // Sixteen objects tagged Ball are on the table.
        Assert.Equal(16, GameObject.FindGameObjectsWithTag("Ball").Length);

        phone.Execute("wait 10");
        // About 10 s in, the failed login shows a toast.
        Assert.Contains("toastUI: " + StringConfig.loginFail, Phone.ScreenText());
        phone.Execute("wait 10");
        screen = Phone.ScreenText();
        // Another 10 s on, the overlay asks to reconnect and the toast is gone.
        Assert.Contains("disConnectLogo/Desc_Label: " + StringConfig.reconnectionServer, screen);
        Assert.DoesNotContain("toastUI", screen);
        Assert.Empty(Player.Exceptions);
    }
}
