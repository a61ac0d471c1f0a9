// The host: plays the Unity player's part. It creates GameMgr as the engine's first scene would,
// runs frames of a fixed step until the seconds of game time given on the command line have
// passed, then takes the player's taps from its standard input, one line at a time:
// "tap PATH" presses the button at a UI path (a panel's name first) or a scene path, and
// "run S" runs S more seconds of game time. At the end of the input it quits. It holds no game
// logic and no scene content.
using System;
using System.Globalization;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const float FrameStep = 0.02f;

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        GameMgr.S.InitGameMgr();
        RunUntil(seconds);
        string line;
        while (Console.IsInputRedirected && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "tap" && words.Length > 1)
            {
                Tap(words[1]);
            }
            else if (words[0] == "run" && words.Length > 1)
            {
                RunUntil(Time.time + float.Parse(words[1], CultureInfo.InvariantCulture));
            }
        }
        PlayerLoop.Quit();
    }

    private static void RunUntil(float time)
    {
        while (Time.time < time)
        {
            PlayerLoop.Step(FrameStep);
        }
    }

    /// <summary>
    /// A tap reaches only a button that is shown and enabled.
    /// </summary>
    private static void Tap(string path)
    {
        Transform node = TMonoSingleton<UIMgr>.S.transform.Find(path);
        GameObject target = node != null ? node.gameObject : GameObject.Find(path);
        Button button = target != null && target.activeInHierarchy ? target.GetComponent<Button>() : null;
        if (button == null || !button.enabled)
        {
            Console.WriteLine("tap " + path + ": no button shown there");
            return;
        }
        Console.WriteLine("tap " + path);
        button.onClick.Invoke();
    }
}
