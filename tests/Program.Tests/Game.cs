// Shared by the tests: starts the program the way the host does (the same first scene, a save folder of the
// test's own), and steps it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One engine host serves every test, so the tests run one at a time (the assembly attribute above)
/// and each starts over with NewSave.
/// </summary>
public static class Game
{
    /// <summary>A fresh engine over a new empty save folder; saveJson, if given, is written as the save file.</summary>
    public static string NewSave(string saveJson = null)
    {
        // A new GUID folder for each call keeps every test's save apart from the others'.
        string dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (saveJson != null) File.WriteAllText(Path.Combine(dir, "SaveData"), saveJson);
        // Reset comes after the file is written, so the engine starts over a folder that already
        // holds the save.
        EngineHost.Reset(dir);
        return dir;
    }

    /// <summary>Starts the game from its first scene, as the host does, and runs it for seconds.</summary>
    public static GameFlow Start(string saveJson = null, float seconds = 0f)
    {
        NewSave(saveJson);
        GameFlow flow = FirstScene.Build();
        Run(seconds);
        return flow;
    }

    /// <summary>A save past the tutorial and the intro comic.</summary>
    public const string PastTutorial = "{\"Key_IsFirstGame\":\"1\",\"Key_StoryProgress\":\"3\",\"Key_GuideProgress\":\"99\"}";

    /// <summary>Starts from a save past the tutorial and runs until the config tables are loaded and UI_Menu shows.</summary>
    public static GameFlow StartPastTutorial(float seconds = 6f)
    {
        return Start(PastTutorial, seconds);
    }

    public static void Run(float seconds)
    {
        EngineHost.RunSeconds(seconds);
    }

    public static void Frame()
    {
        EngineHost.Frame();
    }

    /// <summary>A tap on the widget named name in the window on top, as the host's `click NAME`, then one frame.</summary>
    public static void Click(string name)
    {
        UICommands.Click(name);
        // The frame lets the tap take effect before the test asserts.
        EngineHost.Frame();
    }
}
