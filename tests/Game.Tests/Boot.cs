using System;
using System.IO;
using UnityEngine;
using Xunit;

// Builds the phone exactly as the host does (a new app, as a new process of the host would be), in a fresh data folder (or a given one, for a restart), with frames
// as fast as they go. Tests that drive the player (one static engine) or the ports share one collection and run one
// after another.
public static class Boot
{
    public const string Collection = "Phone";

    public static Phone Phone(string user, string data = null)
    {
        data = data ?? Path.Combine(Path.GetTempPath(), "billiards-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Player.RealTimeScale = 0;
        // a new app: nothing of the last one's GameFactory stays
        typeof(GameFactory).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        return new Phone(user, "127.0.0.1", data);
    }
}

[CollectionDefinition(Boot.Collection, DisableParallelization = true)]
public class PhoneCollection { }
