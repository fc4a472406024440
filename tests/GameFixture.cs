using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game the way the host does, in a fresh run directory each time, against one server stand-in.
public static class Game
{
    static GameServer.GameServerStub sServer;

    public static GameHost Boot(float seconds = 3f)
    {
        lock (typeof(Game)) GameHost.EnsureServer(ref sServer);
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        var host = new GameHost(dir);
        host.Boot(seconds);
        return host;
    }

    public static GameObject Find(string path) { return GameHost.Find(path); }
}
