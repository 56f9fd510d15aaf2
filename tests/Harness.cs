using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the scene as host/ does: a fresh engine stand-in, a fresh data folder, the AppMain object,
/// then frames at 60 per second.
/// </summary>
public static class Harness
{
    public static string DataDir;

    public static void Boot(bool keepData = false)
    {
        FrameDriver.Reset();
        Rewired.ReInput.Reset();
        // The game's statics that outlive the engine stand-in's reset, as they would outlive a scene.
        typeof(UI_Screen_ModeSelect).GetField("previousSelection", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "STORY");
        typeof(MGSoundManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        UnityEngine.Random.InitState(1);
        if (!keepData || DataDir == null)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        new GameObject("AppMain").AddComponent<AppMain>();
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            FrameDriver.Step(1f / 60f);
    }

    public static void Seconds(float seconds)
    {
        Frames(Mathf.RoundToInt(seconds * 60f));
    }

    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    public static MGUIScreenBase Screen { get { return UI_MenuSystem.instance.currentScreen; } }
}
