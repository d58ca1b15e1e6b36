using System;
using System.IO;
using UnityEngine;
using Xunit;

// Builds the phone exactly as the host does, in a fresh data folder (or a given one, for a restart), with frames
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
        return new Phone(user, "127.0.0.1", data);
    }
}

[CollectionDefinition(Boot.Collection, DisableParallelization = true)]
public class PhoneCollection { }
