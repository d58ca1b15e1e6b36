using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Builds the phone exactly as the host does, in a fresh data folder, with frames as fast as they go; like a new
// process, it starts with a new GameFactory (a team code of an earlier phone must not make this one an activity user).
// Tests that drive the player (one static engine) or the ports share one collection and run one after another.
public static class Boot
{
    public const string Collection = "Phone";

    public static Phone Phone(string user, string data = null)
    {
        // A new folder for each phone, so no saved file of an earlier test is read.
        data = data ?? Path.Combine(Path.GetTempPath(), "billiards-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Player.RealTimeScale = 0;
        // Must come before the new Phone, which then builds its own GameFactory.
        typeof(GameFactory).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return new Phone(user, "127.0.0.1", data);
    }

    // the phone after the login burst against the game server
    public static Phone LoggedIn(string user)
    {
        Phone phone = Phone(user);
        // 5 s of frames covers the whole login burst.
        phone.Execute("wait 5");
        return phone;
    }
}

// A test class against the in-process game server: a fresh one for each test.
[Collection(Boot.Collection)]
public abstract class ServerTest : IDisposable
{
    protected readonly GameServer server = new GameServer();

    protected ServerTest() { server.Start(); }

    public void Dispose() { server.Stop(); }
}

/// <summary>
/// Tests of this collection never run at the same time as each other.
/// </summary>
[CollectionDefinition(Boot.Collection, DisableParallelization = true)]
public class PhoneCollection { }
