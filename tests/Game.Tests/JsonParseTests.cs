/*
 * Tests a few JsonParse readers one at a time by feeding each a JSON string and checking the
 * GameFactory models it changes. The constructor boots a phone and runs 3 s of frames so the
 * models exist before any reader is called. There is no ServerTest base, so no game server is
 * started here. Each test puts back the shared state it changed (goldRoomList, callbackLoginBool),
 * and the Phone collection keeps these tests from running alongside the other phone tests.
 */
using Xunit;

// JsonParse's login-burst readers where a branch can go wrong (the whole burst runs in LoginTests).
[Collection(Boot.Collection)]
public class JsonParseTests
{
    // the parsers fill the models of a running game
    public JsonParseTests() { Boot.Phone("alice@t1").Execute("wait 3"); }

    /// <summary>
    /// One player record in the shape the room list carries as createPlayer. Its uid "bob" is what
    /// userAttributeFirst compares against, and its leizhu "1" is checked again after the room-list
    /// parse.
    /// </summary>
    const string Bob = "{\"uid\":\"bob\",\"userCode\":\"100002\",\"playerCode\":2,\"playerName\":\"Bob\",\"playerSex\":1,\"playerPhoto\":\"\",\"gold\":10,\"silver\":20,\"if_vip\":\"0\",\"leizhu\":\"1\"}";

    [Fact]
    public void OnlyTheLoggedInUsersOwnRecordCountsAsTheFirst()
    {
        // The same record gives false for a model named alice and true once gameUserName is "bob",
        // so only a uid equal to the model's own name counts.
        PlayerModel me = new PlayerModel { gameUserName = "alice" };
        Assert.False(JsonParse.userAttributeFirst(me, Bob));
        me.gameUserName = "bob";
        Assert.True(JsonParse.userAttributeFirst(me, Bob));
    }

    [Fact]
    public void TheRoomListGoesToTheListOfTheAskedLobbyType()
    {
        GameFactory gf = GameFactory.GetInstance();
        // The seeded entry shows which list each lobby type rewrites. After the type "1" parse,
        // bob's room lands in goldRoomList and allRoomList still holds one item. The empty type
        // "3" list then empties allRoomList but leaves goldRoomList alone.
        gf.allRoomList.Add(new RoomModel());
        JsonParse.roomList("{\"lobby_type\":\"1\",\"roomList\":[{\"roomNumber\":\"100002\",\"roomName\":\"b\",\"roomType\":\"gold_room\",\"createPlayer\":" + Bob + "}]}");
        Assert.True(gf.gamePlayModel.homePageRoomList);
        RoomModel room = Assert.Single(gf.goldRoomList);
        Assert.Single(gf.allRoomList);
        Assert.Equal(MatchType.gold_room, room.roomType);
        Assert.Equal("bob", room.createPlayer.uid);
        Assert.Equal("1", room.createPlayer.leizhu);
        JsonParse.roomList("{\"lobby_type\":\"3\",\"roomList\":[]}");
        Assert.Empty(gf.allRoomList);
        Assert.Single(gf.goldRoomList);
        gf.goldRoomList.Clear();
    }

    [Fact]
    public void ARefusedTokenEndsTheLoginAsARefusedLoginDoes()
    {
        GamePlayModel gpm = GameFactory.GetInstance().gamePlayModel;
        // Sets up a login in progress. The token answer "1" leaves loginNetWork set, and "0"
        // clears it and raises callbackLoginBool.
        gpm.loginNetWork = true;
        gpm.callbackLoginBool = false;
        JsonParse.validation_token("1");
        Assert.True(gpm.loginNetWork);
        JsonParse.validation_token("0");
        Assert.False(gpm.loginNetWork);
        Assert.True(gpm.callbackLoginBool);
        gpm.callbackLoginBool = false;
    }
}
