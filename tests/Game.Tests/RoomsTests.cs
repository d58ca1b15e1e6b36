using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Friend PK rooms and the lobby's memory rooms against the in-process game server; bob is the second player.
[Collection(Boot.Collection)]
public class RoomsTests : ServerTest
{
    static void AssertTableWith(string other, string toast, PlayerType me)
    {
        string screen = Phone.ScreenText();
        Assert.Contains("GameUI/GameUI/Match_Title/MyData/UserName: Alice\n", screen);
        Assert.Contains("GameUI/GameUI/Match_Title/OtherData/UserName: " + other + "\n", screen);
        // toastString keeps every toast shown, so this only checks that the toast appeared at some
        // point. In these tests, Batter goes with the first strike and Match with the second.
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
        // The server gives 100001 to the first room. While waiting, alice practises in Free mode.
        Assert.Contains("GameUI/GameUI/Match_Title/WaitOther_Label: " + StringConfig.roomName + "100001\n", screen);
        Assert.Equal("CreateRoom", GameFactory.GetInstance().gamePlayModel.gameMode);
        Assert.Equal(PlayerType.Free, GameFactory.GetInstance().playerType);

        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            bob.Call("smartJoinPrivateRoom", "100001");
            // The server names a friend room friend_pk_ followed by its number.
            Assert.Equal("friend_pk_100001", bob.Take("smartCallbackJoinPrivateRoom"));
            JsonNode game = JsonNode.Parse(bob.Take("smartCallbackMatchResponse"));
            Assert.Equal("alice", (string)game["changeUserCode"]);
            phone.Execute("wait 0.2");
            AssertTableWith("Bob", StringConfig.JoinCreateRoomMyStart, PlayerType.Batter);
            // Once bob arrives, gameMode switches from "CreateRoom" to "1".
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
            // ReceiveIosKey fills the search box. 999 names no room, so a toast shows and alice
            // stays home.
            phone.Execute("send SmartFoxCallBack ReceiveIosKey 999");
            phone.Execute("click homePageUI/Room JoinRoom_Button");
            phone.Execute("wait 0.2");
            Assert.Contains("toastUI: " + StringConfig.noRoom + "\n", Phone.ScreenText());
            Assert.True(GameFactory.GetInstance().homePageUI.activeSelf);

            phone.Execute("send SmartFoxCallBack ReceiveIosKey 100002");
            phone.Execute("click homePageUI/Room JoinRoom_Button");
            phone.Execute("wait 0.2");
            AssertTableWith("Bob", StringConfig.secondStrike, PlayerType.Match);
            // The game takes bob's mode, "3", from his create call.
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
        // Mode2 stores pkMode "3" on the server's room.
        lock (server) Assert.Equal("3", ((GameRoom)server.rooms["friend_pk_100001"]).pkMode);

        // The owner leaving removes the room, so bob's later join gets error "0".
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

    // alice's new create panel: a gold or red-packet memory room named NAME
    static void AliceCreates(Phone phone, string toggle, string name)
    {
        phone.Execute("click homePageUI/Room CreateRoom_Button");
        phone.Execute("click homePageUI/CreateRoom " + toggle);
        phone.Execute("send SmartFoxCallBack ReceiveIosKey " + name);
        phone.Execute("click homePageUI/CreateRoom CreateRoom_Button");
        phone.Execute("wait 0.2");
    }

    /// <summary>
    /// Bob asks for the room list of one lobby type and returns how many rows it has.
    /// </summary>
    static int Rows(string lobbyType, SecondPlayer bob)
    {
        bob.Call("smartExtension", "lobby_events", "lobby_type", lobbyType);
        return JsonNode.Parse(bob.Take("smartCallbackRoomList"))["roomList"].AsArray().Count;
    }

    [Fact]
    public void BobChallengesAlicesGoldRoomSheRefusesThenOnHerNewRoomSheAgreesAndTheGameStarts()
    {
        Phone phone = Boot.LoggedIn("alice@t1");
        AliceCreates(phone, "Gold_Toggle", "Fair");
        string screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Room/CreateRoom_Button/Label: 退出房间\n", screen);
        Assert.Contains("scrollView/Room/Grid/alice/RoomName_Label: Fair\n", screen);
        Assert.Contains("房间创建成功", GameFactory.GetInstance().toastString);
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            // A gold room is listed under type "1", not under "2".
            Assert.Equal(1, Rows("1", bob));
            Assert.Equal(0, Rows("2", bob));
            bob.Call("smartJoinOrDelMemoryRoom", JsonParse.joinMemoryRoomCmd, "100001", "1");
            Assert.False((bool)JsonNode.Parse(bob.Take("smartCallbackJoinMemoryRoom"))["ownerBool"]);
            phone.Execute("wait 0.2");
            Assert.Equal("1", bob.Take("SmartFoxCallBackWhetherOnlineStatus"));
            screen = Phone.ScreenText();
            Assert.Contains("noticeObj/JoinMemoryRoom/OtherHead/Name_Label: Bob\n", screen);
            Assert.Contains("noticeObj/JoinMemoryRoom/Point_Label/Label: 快点接受挑战吧!\n", screen);
            phone.Execute("click noticeObj/JoinMemoryRoom Refuse_Button");
            phone.Execute("wait 0.2");
            // The refusal reaches bob as "0@alice", and the refused room is gone from the list.
            Assert.Equal("0@alice", bob.Take("SmartFoxCallBackReceiveAndRefuse"));
            Assert.Contains(StringConfig.my_refuse, GameFactory.GetInstance().toastString);
            Assert.False(GameFactory.GetInstance().joinMemoryRoomUI.activeSelf);
            Assert.Equal(0, Rows("3", bob));

            AliceCreates(phone, "Gold_Toggle", "Again");
            bob.Call("smartJoinOrDelMemoryRoom", JsonParse.joinMemoryRoomCmd, "100001", "1");
            phone.Execute("wait 0.2");
            phone.Execute("click noticeObj/JoinMemoryRoom Agree_Button");
            phone.Execute("wait 0.2");
            Assert.Equal("alice", (string)JsonNode.Parse(bob.Take("smartCallbackJoinGame"))["changeUserCode"]);
            AssertTableWith("Bob", StringConfig.firstStrike, PlayerType.Batter);
            Assert.Equal(MatchType.gold_room, GameFactory.GetInstance().gamePlayModel.matchType);
            Assert.True(GameFactory.GetInstance().queueExecutable);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AliceChallengesBobsRedPacketRoomFromItsRowIsRefusedThenAccepted()
    {
        using (SecondPlayer bob = new SecondPlayer("bob", "t2"))
        {
            // Bob creates a type "2" room before alice logs in, so its row is already on her list.
            bob.Call("smartCreateMemoryRoom", "2", "Cash");
            Phone phone = Boot.LoggedIn("alice@t1");
            Assert.Contains("scrollView/Room/Grid/bob/RoomName_Label: Cash\n", Phone.ScreenText());
            phone.Execute("click scrollView/Room/Grid/bob JoinRoom_Button");
            phone.Execute("wait 0.2");
            Assert.Contains("noticeObj/JoinMemoryRoom/Point_Label/Label: 等待房主同意\n", Phone.ScreenText());
            // The one who asks to join waits for the owner and has no Agree button.
            Assert.False(GameFactory.GetInstance().joinMemoryRoomUI.transform.Find("Agree_Button").gameObject.activeSelf);
            Assert.True((bool)JsonNode.Parse(bob.Take("smartCallbackJoinMemoryRoom"))["ownerBool"]);
            // Operation "0" is bob's refusal. His row disappears, so he creates again and alice
            // refreshes the list.
            bob.Call("addUserVariable", "operation", "0");
            phone.Execute("wait 0.2");
            Assert.Contains(StringConfig.other_refuse, GameFactory.GetInstance().toastString);
            Assert.DoesNotContain("scrollView/Room/Grid/bob/", Phone.ScreenText());

            bob.Call("smartCreateMemoryRoom", "2", "Cash");
            phone.Execute("click homePageUI/Room RefreshRoomList_Button");
            phone.Execute("wait 0.2");
            phone.Execute("click scrollView/Room/Grid/bob JoinRoom_Button");
            phone.Execute("wait 0.2");
            bob.Call("addUserVariable", "operation", "1");
            phone.Execute("wait 0.2");
            AssertTableWith("Bob", StringConfig.secondStrike, PlayerType.Match);
            Assert.Equal(MatchType.hb_room, GameFactory.GetInstance().gamePlayModel.matchType);
        }
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ARoomKeptFromAnEarlierSessionShowsAtLoginItsRowIsPracticeAndDeletingItTakesItOffTheList()
    {
        // The room is created by an earlier alice session that is then closed. It is still there
        // at her t1 login, and its row offers only practice.
        using (SecondPlayer earlier = new SecondPlayer("alice", "t0"))
            earlier.Call("smartCreateMemoryRoom", "2", "Mine");
        Phone phone = Boot.LoggedIn("alice@t1");
        string screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Room/CreateRoom_Button/Label: 退出房间\n", screen);
        Assert.Contains("scrollView/Room/Grid/alice/JoinRoom_Button/Label: 自由练习\n", screen);
        phone.Execute("click scrollView/Room/Grid/alice JoinRoom_Button");
        Assert.True(GameFactory.GetInstance().gameUI.activeSelf);
        Assert.Equal(PlayerType.Free, GameFactory.GetInstance().playerType);
        phone.Execute("click OnClick BackHomePage_Button");

        // With a room kept, this button reads 退出房间, and pressing it deletes the room.
        phone.Execute("click homePageUI/Room CreateRoom_Button");
        phone.Execute("wait 0.2");
        screen = Phone.ScreenText();
        Assert.Contains("homePageUI/Room/CreateRoom_Button/Label: 创建房间\n", screen);
        Assert.DoesNotContain("scrollView/Room/Grid/alice/", screen);
        lock (server) Assert.False(server.rooms.ContainsKey("100001"));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TooFewCoinsRefuseEveryRoomRouteWithTheToastOfItsCoinAndAFreeFriendRoomIsJoined()
    {
        Phone phone = Boot.LoggedIn("dave@t4");
        GameFactory gf = GameFactory.GetInstance();
        // Sets what the route needs and which button was pressed, then feeds a coin reply of 50
        // gold and 50 silver.
        Action<GameNeedCoin, UseCoinButton> coins = (need, button) =>
        {
            gf.gamePlayModel.gameNeedCoin = need;
            gf.gamePlayModel.useCoinButton = button;
            JsonParse.coinValue("{\"gold\":50,\"silver\":50}");
        };
        coins(GameNeedCoin.PK_3, UseCoinButton.CreateRoom_Button);
        coins(GameNeedCoin.GoldMode1, UseCoinButton.CreateRoom_Button);
        coins(GameNeedCoin.HongBaoMode, UseCoinButton.CreateRoom_Button);
        coins(GameNeedCoin.GoldMode1, UseCoinButton.JoinRoom_Botton);
        coins(GameNeedCoin.HongBaoMode, UseCoinButton.JoinRoom_Botton);
        // Toasts appear in call order. PK_3 and GoldMode1 both ask for silver when creating a
        // room.
        Assert.Equal(new[] { StringConfig.needMoveSilverCreateRoom, StringConfig.needMoveSilverCreateRoom, StringConfig.needMoveGoldCreateRoom,
            StringConfig.needMoveSilverMatching, StringConfig.needMoveHBMatching }, gf.toastString);
        lock (server) Assert.DoesNotContain(server.rooms.Values, r => r.owner == server.users["dave"]);

        gf.roomModel.roomNumber = "999";
        // PK_1 does not stop on this coin check. The join reaches the server, and the unknown
        // number 999 gives noRoom as the sixth toast.
        coins(GameNeedCoin.PK_1, UseCoinButton.JoinRoom_Botton);
        phone.Execute("wait 0.1");
        Assert.Equal(StringConfig.noRoom, gf.toastString[5]);
        Assert.Empty(Player.Exceptions);
    }
}
