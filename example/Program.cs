// The start: plays the engine's part. It loads the splash scene, runs frames and plays one session as a
// player would, pressing only menu buttons and the jump button, and prints what the game computed.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Last screen name printed. RunUntil prints a screen only when it differs from this, so each
    /// screen is announced once per arrival.
    /// </summary>
    static string shown = "";

    public static int Main()
    {
        Scenes.Register();
        Host.LoadScene(Scenes.Splash);
        // Screen reports Splash until the main scene exists with its StateTransition, so this
        // waits through the splash fade and the scene load, with ten simulated seconds allowed.
        RunUntil(() => Screen() == State.ST_HOME, 10);

        MainScene s = Scenes.main;
        s.playButton.onClick.Invoke();
        RunUntil(() => Screen() == State.ST_LEVELSELECT, 3);
        Console.WriteLine("  level buttons unlocked: " + s.levelButtons.Count(b => b.interactable) + " of " + s.levelButtons.Count);

        // Index 1 is the first normal level, because Scenes builds the endless level first, at
        // index 0.
        s.levelButtons[1].onClick.Invoke();
        RunUntil(() => Screen() == State.ST_GAMEPLAY, 3);
        Console.WriteLine("  playing level " + s.levelManager.currentLevel + ", music: " + Playing(s));

        Host.Run(0.5f);
        Host.PressButton(Scenes.JumpButtons[0]);
        // One frame after the press lets the cats read the button down before their velocities are
        // printed.
        Host.Frame();
        Console.WriteLine("Jump: cat velocities bottom " + s.cats[0].GetComponent<Rigidbody2D>().velocity
            + ", middle " + s.cats[1].GetComponent<Rigidbody2D>().velocity + ", top " + s.cats[2].GetComponent<Rigidbody2D>().velocity);

        RunUntil(() => Screen() == State.ST_RESULT, 15);
        int full = 0, empty = 0;
        foreach (Transform icon in Enumerable.Range(0, s.resultCoins.childCount).Select(s.resultCoins.GetChild))
        {
            // Inactive children are pool icons not in use. An active icon counts as full only when
            // its name is exactly CoinFull, and as empty otherwise.
            if (!icon.gameObject.activeSelf)
                continue;
            if (icon.gameObject.name == "CoinFull")
                full++;
            else
                empty++;
        }
        Console.WriteLine("  coins shown: " + full + " full, " + empty + " empty; best saved for level " + s.levelManager.currentLevel
            + ": " + SaveManager.GetCoins(s.levelManager.currentLevel) + "; levels beaten: " + SaveManager.LevelsBeat + "; music: " + Playing(s));

        s.resultHomeButton.onClick.Invoke();
        RunUntil(() => Screen() == State.ST_HOME, 3);
        return 0;
    }

    /// <summary>The screen that StateTransition shows, from its state roots.</summary>
    static string Screen()
    {
        if (Scenes.main == null || Scenes.main.stateTransition == null)
            return "Splash";
        // Gives the first state root found active, or an empty string when none is, as can happen
        // between screens.
        return Scenes.main.screens.Where(p => p.Value.activeSelf).Select(p => p.Key).FirstOrDefault() ?? "";
    }

    static string Playing(MainScene s)
    {
        return string.Join(", ", s.audioManager.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
    }

    /// <summary>Runs frames until the condition holds, printing each screen as it opens.</summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        // Time advances by the host's frame time, not the clock. The condition is checked before
        // each frame, so a condition that already holds runs no frame.
        for (float t = 0; !done(); t += Host.frameTime)
        {
            if (t > seconds)
                throw new TimeoutException("the game did not reach the expected screen; it shows " + Screen());
            Host.Frame();
            // The empty name seen between screens is not printed and leaves shown as it was.
            if (Screen() != shown && Screen() != "")
            {
                shown = Screen();
                Console.WriteLine("Screen: " + shown);
            }
        }
    }
}
