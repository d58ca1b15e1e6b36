// Stand-in for the SmartFox game server with this game's extension (the Java side the app's SmartFox plugin talks
// to). One TCP connection per client on 127.0.0.1; each line the client sends is one wrapper call
// {"call":name,"args":[...]}; the server answers with lines {"callback":method,"message":text} (SmartFoxCallBack
// methods) and then {"ack":name}, which closes the answers to that call. Pushes to other users carry no ack.
// A call is handled by the method marked [Call(name)] or, for calls whose first argument names a command or a
// key (smartExtension's cmd, addUserVariable's key, ...), [Call(name, first)], which wins. The areas sit in
// their own files of this partial class; the state lives in memory, from the start data in config.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class CallAttribute : Attribute
{
    public readonly string Key;
    public CallAttribute(string call, string first = null) { Key = first == null ? call : call + "/" + first; }
}

public partial class GameServer
{
    public const int GamePort = 9933;
    static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly int port;
    readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>();
    readonly List<Session> sessions = new List<Session>();
    TcpListener listener;
    // where the calls are logged (the console program: standard error); null = quiet
    public TextWriter Log;
    public readonly JsonObject Config;

    public GameServer(int port = GamePort)
    {
        this.port = port;
        Config = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"))).AsObject();
        foreach (MethodInfo m in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            foreach (CallAttribute c in m.GetCustomAttributes<CallAttribute>())
                handlers[c.Key] = m;
        rooms["lobby"] = new Room { name = "lobby" };
        foreach (string m in MatchRooms) rooms[m] = new Room { name = m };
        foreach (JsonNode u in Config["users"].AsArray()) AddUser(u.AsObject());
    }

    public void Start()
    {
        listener = Listen(port, c =>
        {
            Session s = new Session { client = c };
            s.writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            lock (this) sessions.Add(s);
            Serve(s);
        });
        rankListener = Listen(RankPort, ServeRank);
    }

    public void Stop()
    {
        listener.Stop();
        rankListener.Stop();
        Session[] open;
        lock (this) open = sessions.ToArray();
        foreach (Session s in open) s.client.Close();
    }

    // a listener on 127.0.0.1 that serves each connection on its own thread
    static TcpListener Listen(int port, Action<TcpClient> serve)
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, port);
        l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        l.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient c = l.AcceptTcpClient();
                    new Thread(() => serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        return l;
    }

    void Serve(Session s)
    {
        try
        {
            StreamReader reader = new StreamReader(s.client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                JsonObject msg = JsonNode.Parse(line).AsObject();
                string call = (string)msg["call"];
                List<string> args = new List<string>();
                foreach (JsonNode a in msg["args"].AsArray())
                    args.Add(a == null ? "" : a.GetValueKind() == JsonValueKind.String ? (string)a : a.ToJsonString());
                lock (this)
                {
                    if (Log != null) Log.WriteLine((s.user == null ? "-" : s.user.name) + " " + call + " " + string.Join(" | ", args));
                    MethodInfo m;
                    try
                    {
                        if ((args.Count > 0 && handlers.TryGetValue(call + "/" + args[0], out m)) || handlers.TryGetValue(call, out m))
                            m.Invoke(this, new object[] { s, args.ToArray() });
                    }
                    catch (TargetInvocationException e) { Console.Error.WriteLine("GameServer: " + call + ": " + e.InnerException); }
                    s.Write(new JsonObject { ["ack"] = call });
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        lock (this)
        {
            sessions.Remove(s);
            Gone(s);
        }
        s.client.Close();
    }

    // one answer (or push) to a client
    static void Answer(Session s, string callback, string message)
    {
        if (s != null) s.Write(new JsonObject { ["callback"] = callback, ["message"] = message });
    }

    static string Text(JsonNode json) { return json.ToJsonString(Relaxed); }

    public class Session
    {
        internal TcpClient client;
        internal StreamWriter writer;
        public User user;

        internal void Write(JsonObject line)
        {
            try
            {
                lock (this) writer.WriteLine(Text(line));
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }
    }
}
