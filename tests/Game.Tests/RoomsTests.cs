using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// J10-J11: friend PK rooms and the lobby's memory rooms against the in-process game server; bob is the second player.
[Collection(Boot.Collection)]
public class RoomsTests : IDisposable
{
    readonly GameServer server = new GameServer();

    public RoomsTests() { server.Start(); }

    public void Dispose() { server.Stop(); }

    static void AssertTableWith(string other, string toast, PlayerType me)
    {
        string screen = Phone.ScreenText();
        Assert.Contains("GameUI/GameUI/Match_Title/MyData/UserName: Alice\n", screen);
        Assert.Contains("GameUI/GameUI/Match_Title/OtherData/UserName: " + other + "\n", screen);
        Assert.Contains(toast, GameFactory.GetInstance().toastString);
        Assert.False(GameFactory.GetInstance().homePageUI.activeSelf);
        Assert.Equal(me, GameFactory.GetInstance().playerType);
    }

    [Fact]
    public void AliceCreatesAFriendRoomPractisesWithItsNumberAndBobsArrivalStartsTheGame()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/Room CreateRoom_Button");
        phone.Execute("click homePageUI/CreateRoom FriendPK_Toggle");
        phone.Execute("click homePageUI/CreateRoom CreateRoom_Button");
        phone.Execute("wait 0.2");
        string screen = Phone.ScreenText();
        Assert.Contains("GameUI/GameUI/Match_Title/WaitOther_Label: " + StringConfig.roomName + "100001\n", screen);
        Assert.Equal("CreateRoom", GameFactory.GetInstance().gamePlayModel.gameMode);
        Assert.Equal(PlayerType.Free, GameFactory.GetInstance().playerType);

        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            bob.Call("smartJoinPrivateRoom", "100001");
            Assert.Equal("friend_pk_100001", bob.Take("smartCallbackJoinPrivateRoom"));
            JsonNode game = JsonNode.Parse(bob.Take("smartCallbackMatchResponse"));
            Assert.Equal("alice", (string)game["changeUserCode"]);
            phone.Execute("wait 0.2");
            AssertTableWith("Bob", StringConfig.JoinCreateRoomMyStart, PlayerType.Batter);
            Assert.Equal("1", GameFactory.GetInstance().gamePlayModel.gameMode);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AliceJoinsBobsFriendRoomByTheSearchBoxAndAWrongNumberGivesNoRoom()
    {
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            bob.Call("smartCreateRoom", "friend_pk", "3");
            Phone phone = Boot.LoggedIn("alice@t1");
            phone.Execute("send SmartFoxCallBack ReceiveIosKey 999");
            phone.Execute("click homePageUI/Room JoinRoom_Button");
            phone.Execute("wait 0.2");
            Assert.Contains("toastUI: " + StringConfig.noRoom + "\n", Phone.ScreenText());
            Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);

            phone.Execute("send SmartFoxCallBack ReceiveIosKey 100002");
            phone.Execute("click homePageUI/Room JoinRoom_Button");
            phone.Execute("wait 0.2");
            AssertTableWith("Bob", StringConfig.secondStrike, PlayerType.Match);
            Assert.Equal("3", GameFactory.GetInstance().gamePlayModel.gameMode);
            Assert.Equal("alice", (string)JsonNode.Parse(bob.Take("smartCallbackOtherUserAttribute"))["uid"]);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheOldFriendPanelCreatesInTheChosenModeAndTheOwnerLeavingRemovesTheRoom()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        phone.Execute("click homePageUI/HomePageOnClick MyRoom_Button");
        phone.Execute("click homePageUI/FriendPK CreateRoom_Button");
        phone.Execute("click homePageUI/CreateRoom Mode2");
        phone.Execute("click homePageUI/CreateRoom/FriendPK_Mode CreateRoom_Button");
        phone.Execute("wait 0.2");
        Assert.Equal("CreateRoom", GameFactory.GetInstance().gamePlayModel.gameMode);
        lock (server) Assert.Equal("3", ((GameRoom)server.rooms["friend_pk_100001"]).pkMode);

        phone.Execute("click OnClick BackHomePage_Button");
        phone.Execute("wait 0.2");
        Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            bob.Call("smartJoinPrivateRoom", "100001");
            Assert.Equal("0", bob.Take("smartCallbackjoinRoomError"));
        }
        Assert.Empty(Player.Exceptions);
    }
}
