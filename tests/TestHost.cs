// Starts the game as the example does: the boot scene, then a scene by name, in a fresh stand-in engine.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
    /// <summary>Boots, runs setup (the save or the mission start), then loads the scene.</summary>
    public static void Start(string scene, Action setup = null)
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Program.Boot();
        setup?.Invoke();
        if (scene != "Boot")
            SceneManager.LoadScene(scene);
    }

    public static string Texts()
    {
        return Program.Show();
    }

    /// <summary>Runs frames of dt until cond holds, at most max; returns the frames taken.</summary>
    public static int Until(float dt, Func<bool> cond, int max)
    {
        for (int n = 0; n < max; n++)
        {
            if (cond())
                return n;
            Host.Frame(dt);
        }
        throw new Exception("timed out");
    }
}
