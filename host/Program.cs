// The host: does the engine's part for the game. It loads the scene (the AppMain object, or another
// scene named on the command line), runs frames at 60 per second of game time, feeds typed input
// and prints what the screen shows. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;

/// <summary>
/// The three last fields are shared by Frame and Report. Each holds the most recently printed value
/// of one watched state, so the output lists only changes.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every Frame advances game time by this fixed step, whatever the wall-clock time, so a wait
    /// of 0.5 seconds runs 30 frames.
    /// </summary>
    const float FrameTime = 1f / 60f;
    /// <summary>
    /// Starting empty means a state whose object is absent stays silent, and only its first real
    /// value gets printed.
    /// </summary>
    static string lastScreen = "";
    static string lastMainState = "";
    static string lastEngineState = "";

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "AppMain";
        if (scene == "convert")
        {
            // Stands in for the editor's menu item that runs the code converter in the current folder.
            CodeConverter.convertCode();
            return 0;
        }
        // Any scene name other than SubtitleTester, including a misspelt one, falls back to
        // AppMain.
        if (scene == "SubtitleTester")
            new GameObject("SubtitleTester").AddComponent<SubtitleTester>();
        else
            new GameObject("AppMain").AddComponent<AppMain>();
        // One frame runs before the first command is read, so the startup states are reported
        // before any input.
        Frame();

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Only spaces separate words, and a run of several counts as one; a tab inside a line
            // stays part of a word.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            try
            {
                if (!Run(words))
                    break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing argument raises IndexOutOfRangeException, a bad number raises
                // FormatException, and an unknown key name raises ArgumentException. Each of these
                // echoes the line and the loop goes on; other exception types are not caught here.
                Console.WriteLine("? " + line + " (" + e.Message + ")");
            }
        }
        Console.WriteLine("host: end");
        return 0;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Frames(Number(words[1]));
                break;
            // The key is down for exactly one frame and up on the next, so the game sees both the
            // press and the release; each press costs two frames.
            case "press":
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.SetKey(key, true);
                Frame();
                Input.SetKey(key, false);
                Frame();
                break;
            case "hold":
                KeyCode held = Enum.Parse<KeyCode>(words[1], true);
                Input.SetKey(held, true);
                Frames(Number(words[2]));
                Input.SetKey(held, false);
                Frame();
                break;
            // The pointer moves one frame before the button goes down, and the release comes one
            // frame after that, three frames in all.
            case "click":
                Vector3 at = new Vector3(Number(words[1]), Number(words[2]), 0f);
                Input.SetMousePosition(at);
                Frame();
                Input.SetMouse(at, 0, true);
                Frame();
                Input.SetMouse(at, 0, false);
                Frame();
                break;
            case "button":
                int player = int.Parse(words[1]);
                // Every word after the player number is part of the action name, so button 0 Move
                // Left presses the action Move Left.
                string action = string.Join(" ", words, 2, words.Length - 2);
                ReInput.SetButton(player, action, true);
                Frame();
                ReInput.SetButton(player, action, false);
                Frame();
                break;
            case "axis":
                int axisPlayer = int.Parse(words[1]);
                // Action names may hold spaces: the words between the player and the two numbers.
                string axis = string.Join(" ", words, 2, words.Length - 4);
                // For axis 0 Move Horizontal 1 0.5, the six words give the name Move Horizontal
                // and the value 1. That value holds for 30 frames, then drops to 0 for one more
                // frame. With fewer than four words the join throws, and Main reports the line.
                ReInput.SetAxis(axisPlayer, axis, Number(words[words.Length - 2]));
                Frames(Number(words[words.Length - 1]));
                ReInput.SetAxis(axisPlayer, axis, 0f);
                Frame();
                break;
            case "joysticks":
                ReInput.SetJoystickCount(int.Parse(words[1]));
                Frame();
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("? unknown command: " + words[0]);
                break;
        }
        // A quit requested during any of the frames above ends the loop in Main.
        return !Application.quitRequested;
    }

    static void Frames(float seconds)
    {
        // The frame count is the seconds divided by FrameTime, rounded to the nearest integer, so
        // 0.005 seconds runs no frame. A quit request stops the run early.
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !Application.quitRequested; i++)
            Frame();
    }

    static void Frame()
    {
        FrameDriver.Step(FrameTime);
        // A watched state becomes an empty string when its object is missing, so its disappearance
        // prints as a blank value.
        Report("screen", ref lastScreen, UI_MenuSystem.instance != null && UI_MenuSystem.instance.currentScreen != null ? UI_MenuSystem.instance.currentScreen.GetType().Name : "");
        Report("main state", ref lastMainState, AppMain.instance != null ? AppMain.instance.currentState.ToString() : "");
        Report("engine state", ref lastEngineState, GE_Engine.instance != null ? GE_Engine.instance.CurrentState.ToString() : "");
    }

    static void Report(string what, ref string last, string now)
    {
        if (now == last)
            return;
        last = now;
        Console.WriteLine("[" + what + "] " + now);
    }

    /// <summary>
    /// The current screen, its visible texts top to bottom, the highlighted item, and the robots of
    /// the room in play.
    /// </summary>
    static void Look()
    {
        MGUIScreenBase screen = UI_MenuSystem.instance != null ? UI_MenuSystem.instance.currentScreen : null;
        Console.WriteLine("screen: " + (screen != null ? screen.GetType().Name : "none"));
        if (UI_MenuSystem.instance != null)
        {
            // Only texts that are active, non-empty and not almost transparent are listed. They
            // run top to bottom by rounded y, then left to right by x. For example, y values 100.4
            // and 99.6 both round to 100, so those texts share a row ordered by x.
            IEnumerable<MGTextField> texts = UI_MenuSystem.instance.GetComponentsInChildren<MGTextField>()
                .Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.currentString) && t.getColor().a > 0.01f)
                .OrderByDescending(t => Math.Round(t.y)).ThenBy(t => t.x);
            // Line breaks inside a text print as " / ", keeping one output line per text.
            foreach (MGTextField text in texts)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  text ({0:0},{1:0}): {2}", text.x, text.y, text.currentString.Replace("\n", " / ")));
        }
        if (screen != null)
        {
            UIO_SelectorStack stack = screen.GetComponentInChildren<UIO_SelectorStack>();
            MGBaseObject highlighted = stack != null ? stack.GetCurrentSelectedItem() : null;
            // When the selector stack yields nothing, the private field is read by reflection. The
            // name here must match that field exactly; otherwise GetField returns null and
            // GetValue throws.
            if (highlighted == null && screen is UI_Screen_DeathSquared_Base)
                highlighted = typeof(UI_Screen_DeathSquared_Base).GetField("_currentControllerObj", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen) as MGBaseObject;
            if (highlighted != null)
            {
                MGTextField label = highlighted.GetComponentInChildren<MGTextField>();
                Console.WriteLine("  highlighted: " + highlighted.name + (label != null ? " \"" + label.currentString + "\"" : ""));
            }
        }
        if (GE_Engine.instance != null && GE_Engine.instance.currentRoom != null)
        {
            Console.WriteLine("room: " + GE_Engine.instance.currentRoom.name + " (" + GE_Engine.instance.CurrentState + ")");
            // A dead robot reports dead even while standing on its circle, because that test comes
            // first.
            foreach (GE_PlayerBase robot in GE_Engine.instance.currentRoom.players)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  robot {0} at ({1:0.00}, {2:0.00}, {3:0.00}) {4}", robot.interactionColor, robot.x, robot.y, robot.z,
                    robot.isDead ? "dead" : robot.isStandingOnCircle ? "on goal" : "alive"));
        }
    }
}
