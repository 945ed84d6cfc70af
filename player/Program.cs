// The start: the engine's host part and no more. It loads InitScene, runs frames in real time until
// Application.Quit, and takes a player's commands from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The root components that no script adds, as the scenes and prefabs would hold them.
    /// </summary>
    public static SceneList Scenes()
    {
        return new SceneList()
            .Scene("InitScene", typeof(AppInitController))
            .Scene("LoadingScene", typeof(LoadingSceneView))
            .Scene("GameScene", typeof(NativeCallback), "NativeCallback")
            .Scene("GameScene", typeof(UmengManager))
            .Scene("GameScene", typeof(BuglyManager))
            .Scene("GameScene", typeof(BackgroundSoundController))
            .Scene("GameScene", typeof(SoundController), "UICanvas")
            .Scene("GameScene", typeof(StartBottomDialog))
            .Prefab("Dialog/ManagerDialog/ManagerDialog", typeof(ManagerListView), "ListView")
            .Prefab("Dialog/MineOverviewDialog/MineOverviewDialog", typeof(MineOverviewListView));
    }

    public static int Main()
    {
        Engine.Reset();
        Engine.Scenes = Scenes();
        SceneManager.LoadScene("InitScene");
        BlockingCollection<string> commands = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        // The first command waits a second and a half, for the first scenes to load.
        double last = 0, resume = 1.5;
        while (!Engine.HasQuit)
        {
            // One command a frame, as taps come between frames.
            if (clock.Elapsed.TotalSeconds >= resume && commands.TryTake(out string command))
            {
                resume = clock.Elapsed.TotalSeconds + Run(command);
            }
            double now = clock.Elapsed.TotalSeconds;
            Engine.RunFrame((float)(now - last));
            last = now;
            Thread.Sleep(15);
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command; gives the seconds to let the game run before the next.
    /// </summary>
    public static double Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        switch (parts[0])
        {
            case "show":
                foreach (GameObject root in Engine.Roots)
                {
                    Show(root);
                }
                return 0;
            case "click":
                Click(parts.Length > 1 ? parts[1].Trim() : "");
                return 0;
            case "back":
                Engine.PressBackKey();
                return 0;
            case "wait":
                return double.Parse(parts[1], CultureInfo.InvariantCulture);
            case "quit":
                Application.Quit();
                return 0;
            case "":
                return 0;
            default:
                Console.WriteLine("commands: show, click PATH, back, wait SECONDS, quit");
                return 0;
        }
    }

    /// <summary>
    /// Each active text and button under the root, with its object's path.
    /// </summary>
    private static void Show(GameObject root)
    {
        foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>())
        {
            string path = Name(b.transform);
            for (Transform p = b.transform.parent; p != null; p = p.parent)
            {
                path = Name(p) + "/" + path;
            }
            if (b is TextMeshProUGUI text && text.enabled)
            {
                Console.WriteLine(path + ": " + text.text);
            }
            if (b is Button button)
            {
                Console.WriteLine(path + " [button" + (button.enabled && button.interactable ? "]" : ", can't be pressed]"));
            }
        }
    }

    /// <summary>
    /// Presses the first button at that path that is active, enabled and interactable.
    /// </summary>
    private static void Click(string path)
    {
        List<Transform> found = new List<Transform>();
        foreach (GameObject root in Engine.Roots)
        {
            Match(root.transform, path.Split('/'), 0, found);
        }
        Button seen = null;
        foreach (Transform t in found)
        {
            foreach (Button button in t.gameObject.GetComponentsInChildren<Button>(true))
            {
                if (button.transform != t)
                {
                    continue;
                }
                seen = button;
                if (t.gameObject.activeInHierarchy && button.enabled && button.interactable)
                {
                    try
                    {
                        button.onClick.Invoke();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception: " + e);
                    }
                    return;
                }
            }
        }
        Console.WriteLine(seen == null ? "no button at " + path : "the button at " + path + " can't be pressed");
    }

    private static void Match(Transform t, string[] names, int index, List<Transform> found)
    {
        if (Name(t) != names[index])
        {
            return;
        }
        if (index == names.Length - 1)
        {
            found.Add(t);
            return;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Match(t.GetChild(i), names, index + 1, found);
        }
    }

    /// <summary>
    /// The object's name, and [2], [3], ... after it for the second and later of the siblings that share it.
    /// </summary>
    private static string Name(Transform t)
    {
        int same = 1;
        for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
        {
            if (t.parent.GetChild(i).gameObject.name == t.gameObject.name)
            {
                same++;
            }
        }
        return same == 1 ? t.gameObject.name : t.gameObject.name + "[" + same + "]";
    }
}
