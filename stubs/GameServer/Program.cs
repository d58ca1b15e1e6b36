// The game server stand-in as a console program: 127.0.0.1:9933 and the rank service on :5025 until Ctrl-C or until standard input closes.
// The input line "stop" closes the ports and every connection as a crash would, "start" opens them again; the users,
// rooms and games stay.
using System;
using System.Threading;

ManualResetEvent done = new ManualResetEvent(false);
GameServer server = new GameServer { Log = Console.Error };
server.Start();
Console.Error.WriteLine("GameServer: listening on 127.0.0.1:" + GameServer.GamePort + " and (rank service, HTTPS) :" + GameServer.RankPort + " (Ctrl-C or end of input stops it)");
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
new Thread(() =>
{
    string line;
    while ((line = Console.In.ReadLine()) != null)
    {
        if (line == "stop") server.Stop();
        if (line == "start") server.Start();
    }
    done.Set();
}) { IsBackground = true }.Start();
done.WaitOne();
server.Stop();
