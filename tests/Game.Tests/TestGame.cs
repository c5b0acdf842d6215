using System;
using System.IO;
using UnityStandIn;

// A fresh engine with its own persistent folder; StreamingAssets holds the databases the build made from src/Data.
static class TestGame
{
    public static string StreamingAssets => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Engine.Reset();
        Engine.SetPaths(dir, StreamingAssets, Path.Combine(dir, "cache"));
        return dir;
    }
}
