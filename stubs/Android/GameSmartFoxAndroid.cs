// Stand-in for the app's SmartFox Java plugin (com.example.smart_android.GameSmartFoxAndroid): one method per
// SmartFox.cs wrapper. smartConnect opens a TCP connection to the game server; every call goes to the server as
// one JSON line {"call":name,"args":[...]}; every line the server sends, {"callback":method,"message":text},
// reaches SmartFoxCallBack through UnitySendMessage, and {"ack":name} closes the answers to one call (the frames
// wait for it, as for a quick network). A dropped connection answers CONNECTION_LOST.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using com.unity3d.player;

namespace com.example.smart_android
{
    /// <summary>
    /// A single shared instance, dropped by Reset, tracks the current TcpClient under one lock;
    /// each connect runs on a background thread and checks that its client is still the current one
    /// before keeping it, so a connection replaced by a later smartConnect or Close closes its
    /// socket silently. Each sent call adds one to outstanding and to Player.Pending, each ack line
    /// takes one off, and Close or a lost connection settles the remainder. A call made while no
    /// writer exists is dropped without any answer.
    /// </summary>
    public class GameSmartFoxAndroid
    {
        static GameSmartFoxAndroid instance;
        readonly object gate = new object();
        TcpClient client;
        StreamWriter writer;
        int outstanding;

        public static GameSmartFoxAndroid getInstance()
        {
            if (instance == null) instance = new GameSmartFoxAndroid();
            return instance;
        }

        // A new app: the old connection goes.
        public static void Reset()
        {
            if (instance != null) instance.Close();
            instance = null;
        }

        static void Answer(string method, string message)
        {
            UnityPlayer.UnitySendMessage("SmartFoxCallBack", method, message);
        }

        public void smartInit() { Close(); }

        public void smartConnect(string host, string port)
        {
            Close();
            TcpClient c = new TcpClient();
            lock (gate) client = c;
            UnityEngine.Player.Pending(1);
            new Thread(() =>
            {
                try
                {
                    c.Connect(host, int.Parse(port));
                }
                catch (Exception)
                {
                    Answer("smartCallbackConnection", "false");
                    UnityEngine.Player.Pending(-1);
                    return;
                }
                bool mine;
                lock (gate)
                {
                    mine = client == c;
                    if (mine) writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                }
                if (mine) Answer("smartCallbackConnection", "true");
                UnityEngine.Player.Pending(-1);
                if (!mine) { c.Close(); return; }
                Read(c);
            }) { IsBackground = true }.Start();
        }

        void Read(TcpClient c)
        {
            try
            {
                StreamReader reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    using (JsonDocument doc = JsonDocument.Parse(line))
                    {
                        JsonElement ack;
                        if (doc.RootElement.TryGetProperty("ack", out ack)) Settle(1);
                        else Answer(doc.RootElement.GetProperty("callback").GetString(), doc.RootElement.GetProperty("message").GetString());
                    }
                }
            }
            catch (Exception) { }
            lock (gate)
            {
                if (client != c) return;
                client = null;
                writer = null;
            }
            c.Close();
            Answer("smartCallbackReconnection", "CONNECTION_LOST");
            Settle(int.MaxValue);
        }

        // answers that will not come any more, or have come, stop holding the frames
        void Settle(int count)
        {
            lock (gate)
            {
                count = Math.Min(count, outstanding);
                outstanding -= count;
            }
            UnityEngine.Player.Pending(-count);
        }

        void Close()
        {
            TcpClient c;
            lock (gate)
            {
                c = client;
                client = null;
                writer = null;
            }
            if (c != null) c.Close();
            Settle(int.MaxValue);
        }

        void Send(string call, params object[] args)
        {
            string line = JsonSerializer.Serialize(new { call = call, args = args });
            lock (gate)
            {
                if (writer == null) return;
                outstanding++;
                UnityEngine.Player.Pending(1);
                try { writer.WriteLine(line); }
                catch (IOException) { }
            }
        }

        public void dissconnect() { Close(); }
        public void smartLogin(string name, string password, string zoon, string token) { Send("smartLogin", name, password, zoon, token); }
        public void smartJoinRoom(string code) { Send("smartJoinRoom", code); }
        public void smartCreateSFSGame(string roomName) { Send("smartCreateSFSGame", roomName); }
        public void smartJoinReconnectRoom(string roomName) { Send("smartJoinReconnectRoom", roomName); }
        public void smartMessage(string message) { Send("smartMessage", message); }
        public void smartExtension(string cmd, string key, string json) { Send("smartExtension", cmd, key, json); }
        public void smartDisconnect() { Send("smartDisconnect"); }
        public void smartRoomAttribute(string roomName, string type) { Send("smartRoomAttribute", roomName, type); }
        public void smartUserAttribute(string roomName, string uname) { Send("smartUserAttribute", roomName, uname); }
        public void smartCountDown(string cmd, string roomName, string time, string total_time) { Send("smartCountDown", cmd, roomName, time, total_time); }
        public void addUserVariable(string key, string value) { Send("addUserVariable", key, value); }
        public void addRoomVariableUid(string key, string uid) { Send("addRoomVariableUid", key, uid); }
        public void smartMatchCountDown(string cmd, string roomName, string gameType) { Send("smartMatchCountDown", cmd, roomName, gameType); }
        public void smartServer(string cmd, string roomName, string messageKey, string message) { Send("smartServer", cmd, roomName, messageKey, message); }
        public void smartChange(string cmd, string roomName, string messageKey, string message, string change_user) { Send("smartChange", cmd, roomName, messageKey, message, change_user); }
        public void smartHeart() { Send("smartHeart"); }
        public void smartRoundOver(string room, string win_userID) { Send("smartRoundOver", room, win_userID); }
        public void smartCreateRoom(string gameType, string mode_value) { Send("smartCreateRoom", gameType, mode_value); }
        public void smartCreateMemoryRoom(string create_room_type, string room_name) { Send("smartCreateMemoryRoom", create_room_type, room_name); }
        public void smartJoinPrivateRoom(string roomName) { Send("smartJoinPrivateRoom", roomName); }
        public void smartListInfo(string cmd, string userCode, int pageSize, int pageNow) { Send("smartListInfo", cmd, userCode, pageSize, pageNow); }
        public void smartFollow(string other_uid, string gz_type) { Send("smartFollow", other_uid, gz_type); }
        public void smartRemoveCreateRoom(string roomName) { Send("smartRemoveCreateRoom", roomName); }
        public void smartChangeRoomName(string roomName, string newRoomName) { Send("smartChangeRoomName", roomName, newRoomName); }
        public void smartMatchActivity(string cmd, string team_code) { Send("smartMatchActivity", cmd, team_code); }
        public void smartUserRoomName(string roomName) { Send("smartUserRoomName", roomName); }
        public void smartJoinOrDelMemoryRoom(string cmd, string room_number, string room_type) { Send("smartJoinOrDelMemoryRoom", cmd, room_number, room_type); }
        public void smartSendExpression(string cmd, string send_content, string send_user_name) { Send("smartSendExpression", cmd, send_content, send_user_name); }
        public void smartKill() { Send("smartKill"); }
        public void smartMoveBallArm(string cmd, string roomName, string cueRotate) { Send("smartMoveBallArm", cmd, roomName, cueRotate); }
        public void smartWhetheOline(string cmd, string userCode, string whether_online) { Send("smartWhetheOline", cmd, userCode, whether_online); }
    }
}
