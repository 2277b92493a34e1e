/*
 * Checks the rules the gameplay flows rest on, each through Game's helpers: what NextLevel does
 * past the last level, that saved progress never goes down, how pausing and going home stop a
 * level, when a stacked or dead cat may jump, the endless module tiers and pooling, when
 * interstitials are allowed, and that coin achievements count only in endless. A static value a
 * test changes is restored in finally.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void NextLevelPastTheLastLevelOpensTheCredits()
    {
        // Level 2 is the last level, so NextLevel should open the credits, clear levelAvailable
        // and hide every level object.
        MainScene s = Play(2);
        s.levelManager.NextLevel();
        RunUntil(() => Screen(s) == State.ST_CREDITS);
        Assert.False(LevelManager.levelAvailable);
        Assert.All(s.levels, l => Assert.False(l.levelObject.activeSelf));
    }

    [Fact]
    public void SavedProgressOnlyImprovesAndTheLevelButtonsFollowIt()
    {
        MainScene s = Start();
        // Lower values written after higher ones are ignored, so LevelsBeat stays 2 and level 1
        // keeps 2 coins. With 2 coins the completed marker stays off; it appears once 3 are saved
        // and level select is opened again.
        SaveManager.LevelsBeat = 2;
        SaveManager.LevelsBeat = 1;
        SaveManager.SetCoins(1, 2);
        SaveManager.SetCoins(1, 1);
        Assert.Equal(2, SaveManager.LevelsBeat);
        Assert.Equal(2, SaveManager.GetCoins(1));
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Assert.False(s.completedMarkers[1].activeSelf);
        Assert.Equal("2", s.coinHighscores[1].text);
        Assert.True(s.coinHighscores[2].gameObject.activeSelf);

        SaveManager.SetCoins(1, 3);
        Open(s, s.selectHomeButton, State.ST_HOME);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Assert.True(s.completedMarkers[1].activeSelf);
        Assert.Equal("3", s.coinHighscores[1].text);
    }

    [Fact]
    public void LeavingDuringTheDeathPauseCancelsTheResetAndGoingHomeStopsTheLevel()
    {
        // Pausing during the death's slowed time and waiting 3 s must not start the fake
        // transition. Resuming restores timeScale 1, and one frame then moves the player exactly
        // PlayerSpeed times frameTime, to 4 decimal places. Going home keeps timeScale 1, makes
        // cats[0] kinematic and stops the camera in place.
        MainScene s = Play(2);
        RunUntil(() => Time.timeScale < 1f);
        Open(s, s.pauseButton, State.ST_PAUSE);
        Host.Run(3f);
        Assert.False(s.fakeTransition.GetCurrentAnimatorStateInfo(0).IsName("Transition"));

        Open(s, Child(s.screens[State.ST_PAUSE], "ResumeButton").GetComponent<Button>(), State.ST_GAMEPLAY);
        Assert.Equal(1f, Time.timeScale);
        float x = s.player.position.x;
        Host.Frame();
        Assert.Equal(Scenes.PlayerSpeed * Host.frameTime, s.player.position.x - x, 4);
        Open(s, s.pauseButton, State.ST_PAUSE);
        Open(s, s.pauseHomeButton, State.ST_HOME);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(s.cats[0].GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(s.cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("Stop"));
        float camera = s.cameraTransform.position.x;
        Host.Run(0.5f);
        Assert.Equal(camera, s.cameraTransform.position.x);
    }

    [Fact]
    public void ACatUnderSomethingJumpsOnlyUnderACatAndADeadStackIgnoresTheButton()
    {
        MainScene s = Play(1);
        // A box parented to the player 3.3 units up makes the top cat, cats[2], count as under
        // something, so its own button does nothing. The bottom cat's jump still lifts cats[0] and
        // cats[1] but leaves cats[2] still.
        var ceiling = new GameObject("Ceiling");
        ceiling.transform.parent = s.player;
        ceiling.transform.localPosition = new Vector3(0, 3.3f, 0);
        ceiling.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.4f);
        Host.Run(0.1f);
        Assert.True(s.cats[2].isUnderSomething);
        Host.PressButton(Scenes.JumpButtons[2]);
        Host.Frame();
        Assert.Equal(Vector2.zero, Velocity(s.cats[2]));
        Host.PressButton(Scenes.JumpButtons[0]);
        Host.Frame();
        Assert.True(Velocity(s.cats[0]).y > 0 && Velocity(s.cats[1]).y > 0);
        Assert.Equal(Vector2.zero, Velocity(s.cats[2]));

        // During a death, shown by timeScale below 1, cats[0]'s velocity ignores the button; after
        // the reset and 0.1 s it jumps again.
        s = Play(2);
        RunUntil(() => Time.timeScale < 1f);
        Vector2 dead = Velocity(s.cats[0]);
        Host.PressButton(Scenes.JumpButtons[0]);
        Host.Frame();
        Assert.Equal(dead, Velocity(s.cats[0]));
        RunUntil(() => Time.timeScale == 1f);
        Host.Run(0.1f);
        Host.PressButton(Scenes.JumpButtons[0]);
        Host.Frame();
        Assert.True(Velocity(s.cats[0]).y > 0);
    }

    [Fact]
    public void EndlessModulesFollowTheTiersAndComeBackOnlyFromThePool()
    {
        MainScene s = Play(0);
        float start = Time.time;
        var active = new HashSet<LevelModule>();
        var placed = new List<(string tier, float time)>();
        // Each frame, a module that has just turned active is recorded with its tier and the
        // seconds since start. The tier is its name with trailing 0, 1 and 2 stripped, so Mid2
        // gives Mid. A module counts again only after being seen inactive, and no two active
        // modules may share an x position.
        while (!s.endlessResultScreen.activeSelf)
        {
            Assert.True(Time.time - start < 20, "timed out");
            foreach (LevelModule m in s.modules)
            {
                if (m.gameObject.activeSelf && active.Add(m))
                    placed.Add((m.name.TrimEnd('0', '1', '2'), Time.time - start));
                else if (!m.gameObject.activeSelf)
                    active.Remove(m);
            }
            Assert.Equal(active.Count, active.Select(m => m.transform.position.x).Distinct().Count());
            Host.Frame();
        }
        // Expected tiers by time: Easy before 6 s, Mid before 10 s, Hard after. More than three
        // Easy placements is read as a pooled module placed again.
        Assert.All(placed, p => Assert.Equal(p.time < 6 ? "Easy" : p.time < 10 ? "Mid" : "Hard", p.tier));
        Assert.True(placed.Count(p => p.tier == "Easy") > 3, "a despawned easy module was placed again");
    }

    [Fact]
    public void InterstitialsOnlyAfterADeathOrLevelEndSpacedAndNeverWithNoAdsOrInEndless()
    {
        // No interstitial is due on entering level 2 or at its first death. After 61 s, an endless
        // death still gives none, while a later level 2 death does, unless NoAds is set.
        MainScene s = Play(2);
        Assert.False(s.adManager.ShouldShowAd());
        RunUntil(() => Time.timeScale < 1f);
        Assert.False(s.adManager.ShouldShowAd());

        s = Start();
        Host.Run(61f);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[0], State.ST_GAMEPLAY);
        RunUntil(() => Time.timeScale < 1f, 20);
        Assert.False(s.adManager.ShouldShowAd());

        Open(s, s.pauseButton, State.ST_PAUSE);
        Open(s, s.pauseHomeButton, State.ST_HOME);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[2], State.ST_GAMEPLAY);
        Assert.False(s.adManager.ShouldShowAd());
        RunUntil(() => Time.timeScale < 1f);
        Assert.True(s.adManager.ShouldShowAd());
        SaveManager.NoAds = true;
        Assert.False(s.adManager.ShouldShowAd());
    }

    [Fact]
    public void AchievementsAreReportedOnceAndCoinThresholdsCountInEndlessOnly()
    {
        // bronzeCoins is a static threshold, lowered to 1 here and restored in finally. A coin
        // taken in level 1 must report no BRONZE line, while 4 s of endless play must report one
        // exactly once.
        int bronze = PlayGamesScript.bronzeCoins;
        PlayGamesScript.bronzeCoins = 1;
        try
        {
            MainScene s = Play(1);
            RunUntil(() => !s.coins[1][0].gameObject.activeSelf);
            Assert.DoesNotContain(Social.reports, r => r.Contains("BRONZE"));

            Open(s, s.pauseButton, State.ST_PAUSE);
            Open(s, s.pauseHomeButton, State.ST_HOME);
            Open(s, s.playButton, State.ST_LEVELSELECT);
            Open(s, s.levelButtons[0], State.ST_GAMEPLAY);
            Host.Run(4f);
            Assert.Single(Social.reports, r => r.Contains("BRONZE"));
        }
        finally
        {
            PlayGamesScript.bronzeCoins = bronze;
        }
    }
}
