// The host: plays the Unity player's part. It creates GameMgr as the engine's first scene would,
// runs frames of a fixed step until the seconds of game time given on the command line have
// passed, then quits. It holds no game logic and no scene content.
using System.Globalization;
using SydaTia.Game;
using UnityEngine;

public static class Program
{
    private const float FrameStep = 0.02f;

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        GameMgr.S.InitGameMgr();
        while (Time.time < seconds)
        {
            PlayerLoop.Step(FrameStep);
        }
        PlayerLoop.Quit();
    }
}
