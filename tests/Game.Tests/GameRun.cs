using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Starts a scene as the player registers it, on a fresh save of its own, and drives it with the
/// player's commands.
/// </summary>
public static class GameRun
{
    static bool sRegistered;

    public static void Start(string aScene = "StartScene", bool aNewSave = true)
    {
        EngineHost.Reset();
        if (aNewSave)
        {
            PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
            PlayerPrefs.DeleteAll();
        }
        if (!sRegistered)
        {
            Program.RegisterScenes();
            sRegistered = true;
        }
        EngineHost.LoadScene(aScene);
        Frames(2);
    }

    public static void Frames(int aCount)
    {
        for (int i = 0; i < aCount; i++)
        {
            Program.Step();
        }
    }

    // Runs one of the player's commands and a frame after it; returns what it printed.
    public static string Do(string aCommand)
    {
        StringWriter tOut = new StringWriter();
        Program.Execute(aCommand, tOut);
        Program.Step();
        return tOut.ToString();
    }

    public static T Find<T>(string aPath) where T : Component
    {
        GameObject tGO = GameObject.Find(aPath);
        Assert.True(tGO != null, "no object " + aPath);
        return tGO.GetComponent<T>();
    }
}
