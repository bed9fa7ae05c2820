using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game as the example does, on a fresh saved game.</summary>
static class TestGame
{
    public static void NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        Engine.Reset();
        Program.RegisterScenes();
    }

    public static void Start(int frames = 5)
    {
        Application.LoadLevel("UIGame");
        Engine.RunFrames(frames);
    }

    public static GameObject Find(string name) => Engine.FindLive(name);
}
