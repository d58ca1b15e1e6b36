/*
 * Checks SocketClient's framing, reconnection and login against a TcpListener on a loopback port
 * the OS chooses. Each frame is a 4-byte length header followed by UTF-8 JSON. The client's
 * callback (Got) pushes each payload into a BlockingCollection, and Next takes from it with a 5 s
 * timeout. Some tests feed bytes straight into subpackage instead of the socket, and some pass
 * messages to ReceiveSocket.receiveMessage to check the GameFactory models it fills. The
 * constructor swaps fresh models into the GameFactory singleton and Dispose puts the phone's
 * models back.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// SocketClient against a loopback listener: frames of a 4-byte little-endian length plus UTF-8 JSON.
// It uses GameFactory's models (made by initGame in the game scene): each test gets fresh ones and puts the
// phone's back; the collection keeps the phone tests from running meanwhile.
[Collection(Boot.Collection)]
public class SocketClientTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, which is read back from LocalEndpoint. The field is not
    /// readonly because the reconnect tests replace the listener on the same port.
    /// </summary>
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Filled by the client's callback and drained by Next in arrival order.
    /// </summary>
    readonly BlockingCollection<string> got = new BlockingCollection<string>();
    readonly SocketClient client = new SocketClient();
    readonly GameFactory gf = GameFactory.GetInstance();
    /// <summary>
    /// Holds the phone's own models so Dispose can put them back.
    /// </summary>
    readonly (PlayerModel, PlayerModel, GamePlayModel, TipsModel) phone;
    readonly string login;
    /// <summary>
    /// The listener's end of the latest accepted connection; it stays null in tests that never
    /// accept.
    /// </summary>
    Socket server;

    public SocketClientTests()
    {
        phone = (gf.playerModel, gf.playerModelAnother, gf.gamePlayModel, gf.tipsModel);
        gf.playerModel = new PlayerModel();
        gf.playerModelAnother = new PlayerModel();
        gf.gamePlayModel = new GamePlayModel();
        gf.gamePlayModel.gamePlayModel();
        gf.tipsModel = new TipsModel();
        // The login frame expected first on every new connection, built once the fresh models are
        // in place.
        login = SendSocket.sendMessage((int)Message.login);
        listener.Start();
    }

    public void Dispose()
    {
        gf.t?.Dispose();
        server?.Close(); // the client's receive loop ends on the closed connection
        listener.Stop();
        (gf.playerModel, gf.playerModelAnother, gf.gamePlayModel, gf.tipsModel) = phone;
    }

    // InitClient to the listener; `server` is the listener's end, past the login frame InitClient sends
    void Connect()
    {
        client.InitClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, Got);
        Accept();
        // Consuming the login frame here leaves each test starting from an empty stream.
        Assert.Equal(login, ReadFrame(server));
    }

    void Got(byte[] data, bool error, string message, int length)
    {
        // Error callbacks are dropped, and only the first `length` bytes are decoded.
        if (!error) got.Add(Encoding.UTF8.GetString(data, 0, length));
    }

    void Accept()
    {
        var accept = listener.AcceptSocketAsync();
        // Gives the client 10 s to connect.
        Assert.True(accept.Wait(10000), "no connection");
        server = accept.Result;
    }

    static byte[] Frame(string json)
    {
        byte[] body = Encoding.UTF8.GetBytes(json);
        // BitConverter writes the length in the host's byte order, which is little-endian on the
        // usual hosts; "{}" becomes 02 00 00 00 followed by its 2 bytes.
        return [.. BitConverter.GetBytes(body.Length), .. body];
    }

    /// <summary>
    /// Reads the 4-byte header first, then exactly that many body bytes.
    /// </summary>
    static string ReadFrame(Socket s) => Encoding.UTF8.GetString(Read(s, BitConverter.ToInt32(Read(s, 4), 0)));

    static byte[] Read(Socket s, int n)
    {
        s.ReceiveTimeout = 5000;
        byte[] b = new byte[n];
        // Receive may return fewer bytes than asked, so the loop continues until n bytes arrive. A
        // return of 0 means the peer closed the connection, which throws EndOfStreamException. The
        // 5 s ReceiveTimeout stops a hang.
        for (int at = 0, r; at < n; at += r)
            if ((r = s.Receive(b, at, n - at, SocketFlags.None)) == 0) throw new EndOfStreamException();
        return b;
    }

    string Next()
    {
        Assert.True(got.TryTake(out string s, 5000), "no message");
        return s;
    }

    [Fact]
    public void JoinedAndSplitFramesReachTheCallbackWholeAndReceiveSocketReadsThem()
    {
        Connect();
        string heart = "{\"msgType\":1000,\"json_object\":\"{\\\"success\\\":\\\"success\\\",\\\"countDown\\\":17}\"}";
        string timeChange = "{\"msgType\":10,\"date\":{\"userCode\":\"u2\"}}";
        string gameOver = "{\"msgType\":6,\"date\":{\"userCode\":\"u1\"}}";
        // Two frames arrive in one send, and the third is split after 12 bytes (the 4-byte header
        // plus 8 body bytes). The 200 ms pause makes the halves likely to arrive in separate
        // reads.
        server.Send([.. Frame(heart), .. Frame(timeChange)]);
        byte[] last = Frame(gameOver);
        server.Send(last[..12]);
        Thread.Sleep(200);
        server.Send(last[12..]);

        string[] messages = { Next(), Next(), Next() };
        Assert.Equal(new[] { heart, timeChange, gameOver }, messages);
        // The heartbeat sets roundTime to 17, the turn change sets strike_player and
        // changeUserCode, and the game over sets gameover and winnerUsercode.
        foreach (string m in messages) ReceiveSocket.receiveMessage(m, false);
        Assert.Equal(17, gf.playerModel.roundTime);
        Assert.True(gf.gamePlayModel.strike_player);
        Assert.Equal("u2", gf.gamePlayModel.changeUserCode);
        Assert.True(gf.gamePlayModel.gameover);
        Assert.Equal("u1", gf.gamePlayModel.winnerUsercode);

        string strike = "{\"msgType\":2,\"json_object\":\"母球\"}";
        client.ClientSendMessage(strike);
        // Outgoing messages use the same length-plus-body framing.
        Assert.Equal(strike, ReadFrame(server));
    }

    [Fact]
    public void AfterAReconnectTheStrikeFieldNotTheSeatSaysWhoStrikes()
    {
        // With alice as player 1 and the strike field set to "2", the message sets the match type
        // and gives the opponent code 2.
        gf.playerModel.playerCode = 1;
        string p = "{\"userName\":\"x\",\"iconUrl\":\"\",\"my_fighting_capacity_rank\":\"1\",\"gold\":5,\"sex\":1,\"userCode\":";
        ReceiveSocket.receiveMessage("{\"msgType\":9,\"date\":{\"synchronous_data\":\"\",\"strike\":\"2\",\"competition_system_gold_value\":\"100\"," +
            "\"competition_system_award_gold_value\":\"180\",\"1p\":" + p + "1},\"2p\":" + p + "2}}}", true);
        Assert.Equal(PlayerType.Match, gf.playerType);
        Assert.Equal(2, gf.playerModelAnother.playerCode);
    }

    [Fact]
    public void PositionsAreWrittenAndReadAlikeUnderACommaDecimalCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // In de-DE the decimal separator is a comma. The culture is restored in finally so later
        // tests are unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ReceiveSocket.receiveMessage("{\"msgType\":8,\"json_object\":\"{\\\"moveCueBall\\\":\\\"1.5@0.8@-0.25\\\"}\"}", false);
            Assert.Equal("1.5@0.8@-0.25", SendSocket.posToString(new UnityEngine.Vector3(1.5f, 0.8f, -0.25f), false));
        }
        finally { CultureInfo.CurrentCulture = culture; }
        // Checked after the restore, on the vector that receiveMessage stored while de-DE was
        // active.
        Assert.Equal(new UnityEngine.Vector3(1.5f, 0.8f, -0.25f), gf.moveCueBallVec3);
    }

    [Fact]
    public void ALengthHeaderSplitAcrossReadsIsJoined()
    {
        Connect();
        byte[] a = Frame("{\"a\":1}"), stream = [.. a, .. Frame("{\"b\":2}")];
        // reads: half a header; the rest of it alone; its body and 3 bytes of the next header; the rest
        int[] cuts = { 0, 2, 4, a.Length + 3, stream.Length };
        for (int i = 0; i + 1 < cuts.Length; i++) client.subpackage(stream[cuts[i]..cuts[i + 1]]);
        Assert.Equal("{\"a\":1}", Next());
        Assert.Equal("{\"b\":2}", Next());
    }

    [Fact]
    public void AnEmptyFrameIsHandedOnAndTheNextFrameFollows()
    {
        Connect();
        // A zero-length header still yields a callback with "" before the next frame is parsed.
        client.subpackage([.. Frame(""), .. Frame("{\"b\":2}")]);
        Assert.Equal("", Next());
        Assert.Equal("{\"b\":2}", Next());
    }

    [Fact]
    public void AFrameWhoseCallbackThrowsDoesNotStopTheFramesAfterIt()
    {
        // This test never accepts a connection, so `server` stays null and Dispose skips it. The
        // callback throws only for the 1-byte "x".
        client.InitClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, (data, error, message, length) =>
        {
            Got(data, error, message, length);
            if (length == 1) throw new FormatException();
        });
        // The exception escapes subpackage, but "x" is still recorded because Got runs before the
        // throw. The following frame is then parsed whole.
        Assert.Throws<FormatException>(() => client.subpackage(Frame("x")));
        client.subpackage(Frame("{\"b\":2}"));
        Assert.Equal("x", Next());
        Assert.Equal("{\"b\":2}", Next());
    }

    [Fact]
    public void AFailedFirstConnectLeavesTheHeartbeatToConnectAndLogIn()
    {
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // With the listener stopped, nothing accepts on that port, so the first connect fails.
        listener.Stop();
        // no listener: the connect fails, and nothing is received on that socket
        client.InitClient("127.0.0.1", port, (data, error, message, length) => got.Add(error ? "error" : Encoding.UTF8.GetString(data, 0, length)));
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        // The heartbeat retries the connection; once the new listener accepts it, the client logs
        // in and frames are received on the new socket.
        client.BeginTheTimer();
        Accept();
        Assert.Equal(login, ReadFrame(server));
        server.Send(Frame("{}"));
        Assert.Equal("{}", Next());
    }

    [Fact]
    public void TheHeartbeatReconnectsAndLogsInAfterTheListenerCloses()
    {
        Connect();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        client.BeginTheTimer();
        // Closing the server's end and reopening the listener on the same port makes the heartbeat
        // reconnect and send the login again.
        server.Close();
        listener.Stop();
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();

        Accept();
        Assert.Equal(login, ReadFrame(server));
        server.Send(Frame("{\"msgType\":1000}"));
        Assert.Equal("{\"msgType\":1000}", Next());
    }
}
