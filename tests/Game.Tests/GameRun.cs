using System;
using System.IO;
using com.unity3d.player;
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

    /// <summary>
    /// Empties the engine; with aNewSave, a new player on a fresh start of the app: an empty save file,
    /// nobody logged in to Weibo, no payment answered paid.
    /// </summary>
    public static void Reset(bool aNewSave = true)
    {
        EngineHost.Reset();
        if (!sRegistered)
        {
            Program.RegisterScenes();
            sRegistered = true;
        }
        if (aNewSave)
        {
            PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
            PlayerPrefs.DeleteAll();
            UnityPlayer.currentActivity = new UnityPlayerActivity();
            UnityPlayerActivity.NextPayPaid = false;
            CommonData.isLogin = false;
            SinaSdk.SU = null;
            AliPay.isBuyMoneyFailed = false;
        }
    }

    public static void Start(string aScene = "StartScene", bool aNewSave = true)
    {
        Reset(aNewSave);
        EngineHost.LoadScene(aScene);
        Frames(2);
    }

    /// <summary>
    /// A player who has played the game and ride tutorials through, with what aSetup puts in the save,
    /// starts aScene.
    /// </summary>
    public static void StartFinished(string aScene = "StartScene", Action aSetup = null)
    {
        Start();
        CommonData.GameTeach = false;
        CommonData.RideTeach = false;
        aSetup?.Invoke();
        CommonData.Save(true, false, null);
        Start(aScene, false);
    }

    /// <summary>
    /// StartFinished, then the title's start button: the challenge screen.
    /// </summary>
    public static void ToChallenge(Action aSetup = null)
    {
        StartFinished("StartScene", aSetup);
        Assert.Equal(string.Empty, Do("tap StartController/iUI ToStart"));
    }

    public static void Frames(int aCount)
    {
        for (int i = 0; i < aCount; i++)
        {
            Program.Step();
        }
    }

    /// <summary>
    /// Runs frames until aDone holds or aSeconds of game time have passed; returns aDone.
    /// </summary>
    public static bool WaitFor(Func<bool> aDone, float aSeconds)
    {
        for (float t = 0; t < aSeconds && !aDone(); t += Program.FrameTime)
        {
            Program.Step();
        }
        return aDone();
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

    /// <summary>
    /// The path of the row under aList whose component matches; rows are named once the list has settled.
    /// </summary>
    public static string Row<T>(string aList, Func<T, bool> aMatch) where T : Component
    {
        Frames(2);
        foreach (Transform tRow in GameObject.Find(aList).transform)
        {
            if (aMatch(tRow.GetComponent<T>()))
            {
                return aList + "/" + tRow.name;
            }
        }
        throw new Xunit.Sdk.XunitException("no matching row under " + aList);
    }
}
