using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's scenes, on fresh prefs, and plays typed commands.
public static class Harness
{
    public static void Boot(string scene = "Boot", Action beforeStart = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cookingblitz-tests", Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        Mercury.Helper.TimeManager.Reset();
        AudioController.played.Clear();
        IAPManager.outcome = IAPManager.Outcome.Failed;
        PlayerTravelerController.changingPosition = false;
        Stage.Init();
        if (beforeStart != null) beforeStart();
        Scenes.Register();
        Application.LoadLevel(scene);
        Program.Frames(3);
    }

    // Runs the commands and answers what the screen then shows.
    public static string Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command.Split(' '));
        return Program.Show();
    }
}
