/*
 * Forwards game networking requests from Unity scripts to a Java bridge object on Android, with
 * one static method per request. Each method looks up the Java class by its full name and calls
 * its static getInstance. It then invokes an instance method, almost always with the same name as
 * the C# method, passing every argument through unchanged. None of the calls returns a value, so
 * nothing the Java side produces comes back through this class. Only the connect step adds data of
 * its own: the host from Config and the dk string held here.
 */
using UnityEngine;
using System;

public class SmartFox
{
    /// <summary>
    /// Both fields are overwritten at the start of every method before they are used, so they only
    /// ever hold the most recent lookup. No method depends on a value left behind by an earlier
    /// call.
    /// </summary>
    private static AndroidJavaObject _android;
    private static AndroidJavaClass javaClass;

    /// <summary>
    /// Every member is static, so creating an instance gives no state and is not needed before
    /// calling any method.
    /// </summary>
    public SmartFox()
    {

    }

    /// <summary>
    /// dk is sent as the second argument of smartConnect, right after Config.remoteHost, so
    /// changing it changes what every connect passes to Java.
    /// </summary>
    private static string dk = "9933";

    private static string room = "lobby";
    //android和sfs部分 第一步
    public static void smartInit()
    {
        // Init passes no arguments across; the host and dk reach the Java side only later, through
        // smartConnect.
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        // getInstance is called again on every request rather than kept between calls, so each
        // method uses whatever instance the Java class returns at that moment.
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartInit");
    }

    //android和sfs部分 第二步
    public static void smartConnect()
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartConnect", Config.remoteHost, dk);
    }

    //android和sfs部分 第三步
    public static void smartLogin(string name, string password, string zoon, string token)
    {
        // This is the only method wrapped in try/catch. Any exception from the class lookup,
        // getInstance or the Java login is caught and dropped, so the caller gets no sign that the
        // login call failed.
        try
        {
            javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
            _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
            _android.Call("smartLogin", name, password, zoon, token);
        }catch(Exception)
        {

        }
    }

    //进入房间
    public static void smartJoinRoom(string code)
    {
        // Unlike smartLogin, this method and every one after it has no try/catch, so an exception
        // from the lookup or the Java call propagates to the caller.
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartJoinRoom", code);
    }

    //创建游戏房间
    public static void smartCreateSFSGame(string roomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartCreateSFSGame", roomName);
    }

    //重链接进入游戏房间
    public static void smartJoinReconnectRoom(string roomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartJoinReconnectRoom", roomName);
    }

    //发消息
    public static void smartMessage(string message)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartMessage", message);
    }

    //扩展发送内容
    public static void smartExtension(string cmd, string key,
            string json)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // json travels as a plain string; nothing here checks or parses it, so whatever text the
        // caller builds reaches Java exactly as given.
        _android.Call("smartExtension", cmd, key, json);
    }

    //SFS断开连接 
    public static void smartDisconnect()
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartDisconnect");
    }

    //设置sfs额外属性
    public static void smartRoomAttribute(string roomName, string type)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartRoomAttribute", roomName, type);
    }

    public static void smartUserAttribute(string roomName, string uname)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartUserAttribute", roomName, uname);
    }

    public static void smartCountDown(string cmd, string roomName, string time, 
            string total_time)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // time and total_time are strings rather than numbers, so any numeric formatting must be
        // done by the caller before this call.
        _android.Call("smartCountDown", cmd, roomName, time, total_time);
    }

    public static void addUserVariable(string key, string value)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("addUserVariable", key, value);
    }

    public static void addRoomVariableUid(string key, string uid)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // Unity picks the Java method from the name and the argument types, so each Java target
        // here must accept Strings in the same count and order as the C# parameters.
        _android.Call("addRoomVariableUid", key, uid);
    }

    public static void smartMatchCountDown(string cmd, string roomName,
           string gameType)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartMatchCountDown", cmd, roomName, gameType);
    }


    public static void smartServer(string cmd, string roomName,
            string messageKey, string message)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartServer", cmd, roomName, messageKey, message);
    }

    public static void smartChange(string cmd, string roomName,
            string messageKey, string message, string change_user)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // This is the widest string call in the class: five values are forwarded in the order cmd,
        // roomName, messageKey, message, change_user. Reordering them on one side only would pass
        // them into the wrong Java parameters.
        _android.Call("smartChange", cmd, roomName, messageKey, message, change_user);
    }

    //发送心跳
    public static void smartHeart()
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartHeart");
    }

    /// <summary>
    /// The parameter named room hides the static field of the same name inside this method. The
    /// value passed to Java is the caller's argument, not "lobby".
    /// </summary>
    public static void smartRoundOver(string room, string win_userID)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartRoundOver", room, win_userID);
    }

    //创建房间
    public static void smartCreateRoom(string gameType, string mode_value)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartCreateRoom", gameType, mode_value);
    }

    //创建一个内存房间
    public static void smartCreateMemoryRoom(string create_room_type, string room_name)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartCreateMemoryRoom", create_room_type, room_name);
    }

    public static void smartJoinPrivateRoom(string roomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartJoinPrivateRoom", roomName);
    }

    public static void smartListInfo(string cmd, string userCode,
            int pageSize, int pageNow)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // pageSize and pageNow are C# ints and reach Java as Java ints, so the Java method must
        // take (String, String, int, int). A call like smartListInfo("c", "u", 20, 1) forwards 20
        // and 1 unchanged, and no range check is done here.
        _android.Call("smartListInfo", cmd, userCode, pageSize, pageNow);
    }

    public static void smartFollow(string other_uid, string gz_type)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartFollow", other_uid, gz_type);
    }

    public static void smartRemoveCreateRoom(string roomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartRemoveCreateRoom", roomName);
    }

    public static void smartChangeRoomName(string roomName, string newRoomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartChangeRoomName", roomName, newRoomName);
    }

    public static void smartMatchActivity(string cmd, string team_code)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartMatchActivity", cmd, team_code);
    }

    public static void smartUserRoomName(string roomName)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartUserRoomName", roomName);
    }

    public static void smartJoinOrDelMemoryRoom(string cmd, string room_number, string room_type)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // All three values are forwarded as strings in the order cmd, room_number, room_type. How
        // cmd is read is left entirely to the Java side.
        _android.Call("smartJoinOrDelMemoryRoom",cmd, room_number, room_type);
    }

    public static void smartSendExpression(string cmd, string send_content, string send_user_name)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // send_content and send_user_name are passed as given, with no length or empty check, so
        // an empty string reaches Java unchanged.
        _android.Call("smartSendExpression",cmd, send_content, send_user_name);
    }

    public static void smartKill()
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        _android.Call("smartKill");
    }

    public static void disconnect()
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // The Java name called here is not the one smartDisconnect calls, so the two C# disconnect
        // methods reach two different Java methods.
        _android.Call("dissconnect");
    }

    public static void smartMoveBallArm(string cmd, string roomName, string cueRotate)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // cueRotate is a string, so a rotation value must be formatted by the caller; this class
        // sets no format for it.
        _android.Call("smartMoveBallArm", cmd, roomName, cueRotate);
    }

    public static void smartWhetheOline(string cmd, string userCode, string whether_online)
    {
        javaClass = new AndroidJavaClass("com.example.smart_android.GameSmartFoxAndroid");
        _android = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        // whether_online is forwarded as a string after cmd and userCode, so any true/false or
        // numeric flag has to be turned into text before this call.
        _android.Call("smartWhetheOline", cmd,userCode, whether_online);
    }

    public static void IosOpenKey(int lenth, int type)
    {

    }

}
