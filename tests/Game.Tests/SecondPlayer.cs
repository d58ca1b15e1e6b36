using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

// The other player of a test: a connection to the in-process game server that speaks the SmartFox plugin's protocol
// as the other phone would: one JSON line per wrapper call; answers {"callback","message"} closed by {"ack"};
// pushes without ack. It logs in on creation and keeps every callback until the test takes it.
public class SecondPlayer : IDisposable
{
    readonly TcpClient client = new TcpClient();
    readonly StreamWriter writer;
    readonly List<string[]> callbacks = new List<string[]>();
    int acks;
    public readonly string user;

    public SecondPlayer(string user, string token)
    {
        this.user = user;
        client.Connect("127.0.0.1", GameServer.GamePort);
        // No BOM, so the server's first line starts with '{'. The "\n" newline ends each JSON
        // line. AutoFlush matters because Call waits for the ack while holding the lock, and an
        // unflushed line would never reach the server.
        writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        // The reader starts before the login Call, since only it counts the ack that Call waits
        // for. As a background thread it does not keep the test process alive.
        new Thread(Read) { IsBackground = true }.Start();
        Call("smartLogin", user, "", Config.zoon, token);
    }

    void Read()
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                JsonObject m = JsonNode.Parse(line).AsObject();
                lock (callbacks)
                {
                    // Acks only count answers; every other line, reply or push, is kept for Take.
                    if (m["ack"] != null) acks++;
                    else callbacks.Add(new[] { (string)m["callback"], (string)m["message"] });
                    // Wakes both a waiting Call and a waiting Take.
                    Monitor.PulseAll(callbacks);
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    // One wrapper call (SmartFox.cs's name and arguments); returns once the server has answered it.
    public void Call(string call, params string[] args)
    {
        lock (callbacks)
        {
            // The count from before the write; any later ack answers this call. Monitor.Wait
            // releases the lock, so Read can add to the count meanwhile.
            int before = acks;
            writer.WriteLine(JsonSerializer.Serialize(new { call = call, args = args }));
            while (acks == before)
                if (!Monitor.Wait(callbacks, 5000)) throw new TimeoutException("no answer to " + call);
        }
    }

    // The message of the first callback of that name not taken yet; waits for it up to 5 s.
    public string Take(string callback)
    {
        lock (callbacks)
        {
            while (true)
            {
                // Find goes in arrival order, so callbacks of the same name are taken oldest
                // first.
                string[] c = callbacks.Find(x => x[0] == callback);
                if (c != null)
                {
                    callbacks.Remove(c);
                    return c[1];
                }
                if (!Monitor.Wait(callbacks, 5000)) throw new TimeoutException("no " + callback);
            }
        }
    }

    public bool Has(string callback)
    {
        lock (callbacks) return callbacks.Exists(x => x[0] == callback);
    }

    public void Dispose() { client.Close(); }
}
