/// <summary>
/// 解析 SmartFox 回调（SmartFoxCallBack）收到的 json
/// </summary>
public class JsonParse
{
    //登录与用户数据

    public static bool userAttributeFirst(PlayerModel playerModel, string attribute)
    {
        //issue "Login: ..." delivers this
        return false;
    }

    public static void userAttribute(PlayerModel playerModel, string attribute)
    {
        //issue "Login: ..." delivers this
    }

    public static void userAttributeUpdate(PlayerModel playerModel, string attribute)
    {
        //issue "Login: ..." delivers this
    }

    public static void validation_token(string message)
    {
        //issue "Login: ..." delivers this
    }

    public static void configValue(string message)
    {
        //issue "Login: ..." delivers this
    }

    public static void coinValue(string message)
    {
        //issue "Login: ..." delivers this (its other routes: "Matching: ...", "Around the game: ...", "Rooms: ...")
    }

    public static void roomList(string message)
    {
        //issue "Login: ..." delivers this
    }

    public static void hasMemoryRoom(string message)
    {
        //issue "Login: ..." delivers this
    }

    public static void lastHistory(string message)
    {
        //issue "Login: ..." delivers this
    }

    //匹配

    public static void matchRequest(string message)
    {
        //issue "Matching: ..." delivers this
    }

    public static void returnMode(string message)
    {
        //issue "Matching: ..." delivers this
    }

    public static void countTimeJson(string message)
    {
        //issue "Matching: ..." delivers this
    }

    //游戏中

    public static void serverMessage(string message)
    {
        //issue "Online game: ..." delivers this
    }

    public static void changeStrikeUser(string message)
    {
        //issue "Online game: ..." delivers this
    }

    public static void returnRoundOver(string message)
    {
        //issue "Online game: ..." delivers this
    }

    public static void returnGameOver(string message)
    {
        //issue "Online game: ..." delivers this
    }

    //再来一局、关注

    public static void againGame(string message)
    {
        //issue "Around the game: ..." delivers this
    }

    public static void follow(string message)
    {
        //issue "Around the game: ..." delivers this (the unfollow of the follow list: "Player info ...")
    }

    //房间

    public static void createRoom(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    public static void joinPrivateRoom(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    public static void createMemoryRoom(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    public static void delMemoryRoom(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    public static void joinMemoryRoom(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    public static void joinGame(string message)
    {
        //issue "Rooms: ..." delivers this
    }

    //玩家信息

    public static void battleinfo(string message)
    {
        //issue "Player info ..." delivers this
    }

    public static void historyInfo(string message)
    {
        //issue "Player info ..." delivers this
    }

    public static void followList(string message)
    {
        //issue "Player info ..." delivers this
    }

    //断线重连

    public static void roomAttribute(string message)
    {
        //issue "Network loss ..." delivers this
    }

    public static void reconnectOtherInfo(string message)
    {
        //issue "Network loss ..." delivers this
    }
}
