using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Timers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, with the player's scene list, in a save folder of the test's
/// own, and presses its buttons as a player's taps.
/// </summary>
public static class Game
{
    public const string AGREED = "msg.game.first.agree.privacy=1";
    public const string NOVICE_DONE = "msg.game.novice.complete=1";

    /// <summary>
    /// A new empty save folder, with PlayerPrefs.txt holding the given key=value lines.
    /// </summary>
    public static string NewSaveFolder(params string[] prefs)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        return dir;
    }

    /// <summary>
    /// A new game in a new save folder: privacy agreed and the tutorial done unless other prefs are
    /// given.
    /// </summary>
    public static void Start(params string[] prefs)
    {
        NewSaveFolder(prefs.Length > 0 ? prefs : new[] { AGREED, NOVICE_DONE });
        Load();
    }

    /// <summary>
    /// Runs the player's start in the current save folder until the game scene has started.
    /// </summary>
    public static void Load()
    {
        TopTitileGameModel before = TopTitileGameModel.Instance;
        Boot();
        Assert.True(Engine.RunUntil(() => TopTitileGameModel.Instance != before), "the game scene did not start");
        Frames(0.2f);
    }

    /// <summary>
    /// Loads InitScene as the player does and runs the first frames, without waiting for the game.
    /// </summary>
    public static void Boot()
    {
        StopSaveTimers();
        Engine.Reset();
        Engine.Scenes = Program.Scenes();
        SceneManager.LoadScene("InitScene");
        Frames(0.3f);
    }

    /// <summary>
    /// The object at that path if the scene holds it, without making a placeholder.
    /// </summary>
    public static GameObject Live(string path)
    {
        string[] names = path.Split('/');
        foreach (GameObject root in Engine.Roots)
        {
            Transform t = root.name == names[0] ? root.transform : null;
            for (int i = 1; i < names.Length && t != null; i++)
            {
                Transform next = null;
                for (int c = 0; c < t.childCount && next == null; c++)
                {
                    if (t.GetChild(c).gameObject.name == names[i]) next = t.GetChild(c);
                }
                t = next;
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Quits as the back key does, then starts again from the same save folder.
    /// </summary>
    public static void Restart()
    {
        Application.Quit();
        Engine.RunFrame(0.1f);
        Load();
    }

    /// <summary>
    /// Stops the save timers of the games started so far, so that none of them writes its own data
    /// into the next game's save folder.
    /// </summary>
    public static void StopSaveTimers()
    {
        List<Timer> timers = (List<Timer>)typeof(ThreadSaveData)
            .GetField("timers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        lock (timers)
        {
            timers.ForEach(t => t.Stop());
            timers.Clear();
        }
        // A save already under way finishes first.
        System.Threading.Thread.Sleep(50);
    }

    public static void Frames(float seconds, float delta = 0.1f)
    {
        Engine.RunFrames((int)Math.Round(seconds / delta), delta);
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    public static void Click(string path)
    {
        Press(GameObject.Find(path).transform);
    }

    public static void Press(Transform t)
    {
        Button button = t.GetComponent<Button>();
        Assert.True(t.gameObject.activeInHierarchy && button.enabled && button.interactable, t.name + " can't be pressed");
        button.onClick.Invoke();
    }

    public static BigDecimal Coins()
    {
        return TopTitileGameModel.Instance.getData().Coins;
    }

    /// <summary>
    /// A call from the phone's native side, which reaches the game by SendMessage.
    /// </summary>
    public static void Native(string method, string value)
    {
        GameObject.Find("NativeCallback").SendMessage(method, value);
    }

    /// <summary>
    /// Taps the manager at that path, then hires in its dialog and closes it.
    /// </summary>
    public static void Hire(string managerPath)
    {
        Click(managerPath);
        Frames(0.2f);
        Click("UICanvas/ManagerDialog(Clone)/assignBtn");
        Click("UICanvas/ManagerDialog(Clone)/closeBtn");
        Frames(0.2f);
    }

    /// <summary>
    /// What the game prints while the action runs.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }
}
