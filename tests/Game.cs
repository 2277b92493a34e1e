using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes on a fresh player and presses what a player presses.</summary>
public static class Game
{
    public static MainScene Start()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(Scenes.Main);
        Host.Frame();
        return Scenes.main;
    }

    /// <summary>Opens level select, then the level's button, and runs until the level has been reset.</summary>
    public static MainScene Play(int level)
    {
        MainScene s = Start();
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[level], State.ST_GAMEPLAY);
        Host.Run(0.1f);
        return s;
    }

    public static string Screen(MainScene s)
    {
        return s.screens.Where(p => p.Value.activeSelf).Select(p => p.Key).FirstOrDefault();
    }

    public static void Open(MainScene s, Button button, string screen)
    {
        button.onClick.Invoke();
        RunUntil(() => Screen(s) == screen);
    }

    public static void RunUntil(Func<bool> done, float seconds = 5)
    {
        for (float t = 0; !done(); t += Host.frameTime)
        {
            Assert.True(t < seconds, "timed out");
            Host.Frame();
        }
    }

    public static bool Playing(MainScene s, string sound)
    {
        return s.audioManager.GetComponents<AudioSource>().Single(a => a.clip.name == sound).isPlaying;
    }

    public static Vector2 Velocity(Platformer cat) { return cat.GetComponent<Rigidbody2D>().velocity; }

    /// <summary>How many result-screen coin icons of that kind are shown.</summary>
    public static int Icons(MainScene s, string kind)
    {
        return Enumerable.Range(0, s.resultCoins.childCount).Select(s.resultCoins.GetChild)
            .Count(t => t.gameObject.activeSelf && t.gameObject.name == kind);
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild).First(t => t.gameObject.name == name).gameObject;
    }

    /// <summary>What the action wrote out (the stand-ins write out what they would show).</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
