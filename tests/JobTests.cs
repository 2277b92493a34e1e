/*
 * Drives the example's game end to end, one job per test. Each test starts from Game.Start or
 * Game.Play, presses buttons or keys through Host, and advances simulated time with Host.Frame,
 * Host.Run or RunUntil. It then checks the visible screen, the music, cat velocities, saved
 * progress and lines written to Social.reports or the console. Screen changes are awaited with
 * RunUntil rather than checked right after a click, because the switch lands at a transition's
 * midpoint some frames later. Handlers added to static events are removed in finally so they
 * cannot keep counting in later tests.
 */
using System.Linq;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game;

/// <summary>One test for each thing the game does, through the example's scenes.</summary>
public class JobTests
{
    /// <summary>
    /// Loads the splash by hand rather than through Game.Start, and clears Scenes.main so the null
    /// check and RunUntil see only the main scene this splash opens. The logo's alpha should rise
    /// from 0 to above 0.5 by 0.6 s and be back to 0 by 1.9 s, and the main scene must not appear
    /// before 2 s.
    /// </summary>
    [Fact]
    public void SplashFadesTheLogoAndSwitchesToTheMainSceneAtTheTransitionMidpoint()
    {
        Host.Reset();
        Scenes.Register();
        Scenes.main = null;
        Host.LoadScene(Scenes.Splash);
        UnityEngine.UI.Image logo = Scenes.logo;
        Assert.Equal(0f, logo.color.a);
        Host.Run(0.6f);
        Assert.True(logo.color.a > 0.5f);
        Host.Run(1.3f);
        Assert.Equal(0f, logo.color.a);
        Assert.Null(Scenes.main);
        RunUntil(() => Scenes.main != null);
        Assert.True(Time.time >= 2f, "the switch waits for the loader's transition midpoint");
        // The logo reference is still held, so this relies on Unity-style equality, which reports
        // a destroyed object as null once the splash scene is gone.
        Assert.True(logo == null);
        Host.Frame();
        Assert.Equal(State.ST_HOME, Screen(Scenes.main));
    }

    [Fact]
    public void MenusSwitchAtTheTransitionMidpointWithEachScreensMusic()
    {
        MainScene s = Start();
        Assert.Equal(State.ST_HOME, Screen(s));
        Assert.True(Playing(s, "MenuMusic"));
        s.playButton.onClick.Invoke();
        // 0.3 s after the click the home screen is still expected, since screens switch only at
        // the transition's midpoint.
        Host.Run(0.3f);
        Assert.Equal(State.ST_HOME, Screen(s));
        RunUntil(() => Screen(s) == State.ST_LEVELSELECT);
        Assert.True(Playing(s, "LevelSelectMusic"));
        Assert.False(Playing(s, "MenuMusic"));
        Open(s, s.levelButtons[1], State.ST_GAMEPLAY);
        Assert.True(Playing(s, "LevelMusic"));
        Assert.True(s.pauseButton.gameObject.activeSelf);
        Open(s, s.pauseButton, State.ST_PAUSE);
        Assert.False(s.pauseButton.gameObject.activeSelf);
        Open(s, s.pauseHomeButton, State.ST_HOME);
        Assert.True(Playing(s, "MenuMusic"));
    }

    [Fact]
    public void LevelButtonStartsItsLevelThroughTheGameplayTransition()
    {
        MainScene s = Start();
        // Progress is saved after the scene has set up, so level 1's button stays locked until
        // opening level select refreshes the buttons, markers and coin scores from SaveManager.
        // Level 2 has no saved coins, so its score stays hidden.
        SaveManager.SetCoins(1, 3);
        SaveManager.LevelsBeat = 1;
        Assert.False(s.levelButtons[1].interactable);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Assert.All(s.levelButtons, b => Assert.True(b.interactable));
        Assert.True(s.completedMarkers[1].activeSelf);
        Assert.False(s.completedMarkers[2].activeSelf);
        Assert.Equal("3", s.coinHighscores[1].text);
        Assert.True(s.coinHighscores[1].gameObject.activeSelf);
        Assert.False(s.coinHighscores[2].gameObject.activeSelf);

        // A leftover velocity is set before the level starts, so the check after the transition
        // shows that the level reset zeroed it.
        s.cats[0].GetComponent<Rigidbody2D>().velocity = new Vector2(3, 3);
        Open(s, s.levelButtons[2], State.ST_GAMEPLAY);
        Assert.Equal(2, s.levelManager.currentLevel);
        Assert.True(s.levels[2].levelObject.activeSelf);
        Assert.False(s.levels[0].levelObject.activeSelf);
        Assert.False(s.levels[1].levelObject.activeSelf);
        Assert.Equal(Vector2.zero, Velocity(s.cats[0]));
        Host.Run(0.1f);
        Host.PressButton(Scenes.JumpButtons[0]);
        Host.Frame();
        Assert.True(Velocity(s.cats[0]).y > 0, "the reset made the cats controllable");
    }

    [Fact]
    public void JumpButtonJumpsTheCatAndThoseOnItAndDropsTheOneBelow()
    {
        // Play(1) begins with the three cats stacked and grounded: cats[0] at the bottom, cats[1]
        // on it, cats[2] on top.
        MainScene s = Play(1);
        Assert.All(s.cats, c => Assert.True(c.isGrounded));
        Assert.True(s.cats[1].isOverCat && s.cats[0].isUnderCat);
        Host.Frame();
        Assert.True(Child(s.cats[2].gameObject, "Visuals").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sit"));
        Assert.True(Child(s.cats[0].gameObject, "Visuals").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walk"));
        Assert.True(s.audioManager.GetGamesoundFor("PurrTop").enabled);

        // Jumping the middle cat gives cats[1] and cats[2] upward speed and sends cats[0], below
        // it, downward. The PurrTop sound is expected off one frame later.
        Host.PressButton(Scenes.JumpButtons[1]);
        Host.Frame();
        Assert.True(Velocity(s.cats[1]).y > 0 && Velocity(s.cats[2]).y > 0);
        Assert.True(Velocity(s.cats[0]).y < 0);
        Host.Frame();
        Assert.False(s.audioManager.GetGamesoundFor("PurrTop").enabled);

        // Only falling is limited to maxFallSpeed (15 units/s): rising and sideways speed are kept.
        s.cats[2].GetComponent<Rigidbody2D>().velocity = new Vector2(20, 20);
        s.cats[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -20);
        Host.Frame();
        // Exact equality holds because the physics here integrates nothing, so the only change in
        // a frame is the game's own clamp on falling speed.
        Assert.Equal(new Vector2(20, 20), Velocity(s.cats[2]));
        Assert.Equal(new Vector2(0, -15), Velocity(s.cats[1]));

        // K toggles Time.timeScale between 0.1 and 1, and each press takes effect on the following
        // frame.
        Host.PressKey(KeyCode.K);
        Host.Frame();
        Assert.Equal(0.1f, Time.timeScale);
        Host.PressKey(KeyCode.K);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StackAndCameraScrollRightAndTheCameraStopsAtTheLevelLimit()
    {
        MainScene s = Play(1);
        GameObject level = s.levels[1].levelObject;
        Transform background = Child(level, "Background").transform;
        SpriteRenderer ghost = Child(level, "Fantasma").GetComponent<SpriteRenderer>();
        float start = s.player.position.x, backgroundStart = background.position.x;
        // One second should move the player and camera about 4 units right while the background
        // moves left. Once the player passes 19.3, the camera is expected to stop near x 18 and
        // the Fantasma sprite to flip.
        Host.Run(1f);
        Assert.InRange(s.player.position.x - start, 3.9f, 4.1f);
        Assert.InRange(s.cameraTransform.position.x - start, 3.9f, 4.1f);
        Assert.True(background.position.x < backgroundStart);
        Assert.False(ghost.flipX);
        RunUntil(() => s.player.position.x > 19.3f);
        Assert.InRange(s.cameraTransform.position.x, 18f, 18.1f);
        Assert.True(ghost.flipX);
    }

    [Fact]
    public void HazardKillsOnceShakesAndResetsTheLevelWithTheBladeRearmed()
    {
        MainScene s = Play(2);
        // Level 2 kills the player early. One death should follow exactly one warning, with time
        // at half speed and the camera in Shake. The player then stays still for 0.5 s with no
        // second death. After that, the reset moves the player back, restores timeScale 1 and
        // stops cats[0], and a second warning shows the blade armed again.
        int deaths = 0, warnings = 0;
        PlayerHealth.Playerdeath died = () => deaths++;
        Proyectil.AnimProjectile warned = (time, height, right) => warnings++;
        PlayerHealth.OnPlayerDeath += died;
        Proyectil.OnWarning += warned;
        try
        {
            RunUntil(() => deaths > 0);
            Assert.Equal(1, warnings);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(s.cameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("Shake"));
            float x = s.player.position.x;
            Host.Run(0.5f);
            Assert.Equal(x, s.player.position.x);
            Assert.Equal(1, deaths);
            RunUntil(() => s.player.position.x < x);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(Vector2.zero, Velocity(s.cats[0]));
            RunUntil(() => warnings == 2);
        }
        finally
        {
            PlayerHealth.OnPlayerDeath -= died;
            Proyectil.OnWarning -= warned;
        }
    }

    [Fact]
    public void ResetAfterACheckpointStartsThereAndKeepsPickedCoins()
    {
        MainScene s = Play(2);
        // Time.timeScale dropping below 1 marks a death, and by then all three level 2 coins are
        // taken. The reset is expected at the checkpoint, x 5 to one decimal place for both player
        // and camera, with the taken coins still inactive, so the next death again shows three
        // full icons.
        RunUntil(() => Time.timeScale < 1f);
        Assert.Equal(3, Icons(s, "CoinFull"));
        RunUntil(() => s.player.position.x < 12f);
        Assert.Equal(5f, s.player.position.x, 1);
        Assert.Equal(5f, s.cameraTransform.position.x, 1);
        Assert.All(s.coins[2], c => Assert.False(c.gameObject.activeSelf));
        RunUntil(() => Time.timeScale < 1f);
        Assert.Equal(3, Icons(s, "CoinFull"));
    }

    [Fact]
    public void LevelEndShowsAndSavesTheCoinsThenTheNextLevel()
    {
        MainScene s = Play(1);
        // Three coins are stored for level 2 before level 1 ends; with level 1 then saved at
        // three, the all-coins achievement is expected at progress 100.
        SaveManager.SetCoins(2, 3);
        // Up to 8 s are allowed to reach the end. The end music starts while gameplay still shows,
        // with LevelsBeat already 2 and the pause button hidden; the result screen comes later.
        RunUntil(() => Playing(s, "EndLevelMusic"), 8);
        Assert.False(s.pauseButton.gameObject.activeSelf);
        Assert.Equal(2, SaveManager.LevelsBeat);
        Assert.Equal(State.ST_GAMEPLAY, Screen(s));
        RunUntil(() => Screen(s) == State.ST_RESULT);
        Assert.Equal(3, Icons(s, "CoinFull"));
        Assert.Equal(0, Icons(s, "CoinEmpty"));
        Assert.Equal(3, SaveManager.GetCoins(1));
        Assert.Contains("progress YOUR_ALL_COINS_ACHIEVEMENT_ID 100", Social.reports);
        Open(s, s.resultNextButton, State.ST_GAMEPLAY);
        Assert.True(s.levels[2].levelObject.activeSelf);
    }

    [Fact]
    public void EndlessDeathShowsTheScoreAndARewardedVideoRevivesAtTheCheckpoint()
    {
        // Level 0 is the endless run, and its death shows the endless result panel over gameplay
        // instead of switching screen. After the rewarded revival, the player should be within 0.1
        // of the checkpoint read beforehand, and the next death should show the same score.
        // Restarting puts the player near x 0.
        MainScene s = Play(0);
        RunUntil(() => s.endlessResultScreen.activeSelf, 20);
        Assert.Equal(State.ST_GAMEPLAY, Screen(s));
        string score = s.endlessScoreText.text;
        Assert.True(int.Parse(score) > 0);
        Assert.Contains("score YOUR_ENDLESS_LEADERBOARD_ID " + score, Social.reports);
        float checkpoint = Checkpoint.currentCheckpoint.transform.position.x;
        Assert.True(s.videoRewardButton.gameObject.activeSelf);

        s.videoRewardButton.onClick.Invoke();
        RunUntil(() => !s.endlessResultScreen.activeSelf);
        Host.Frame();
        Assert.InRange(s.player.position.x, checkpoint, checkpoint + 0.1f);
        RunUntil(() => s.endlessResultScreen.activeSelf);
        Assert.Equal(score, s.endlessScoreText.text);

        Open(s, s.restartButton, State.ST_GAMEPLAY);
        RunUntil(() => !s.endlessResultScreen.activeSelf);
        Host.Frame();
        Assert.InRange(s.player.position.x, 0f, 0.1f);
    }

    [Fact]
    public void AudioManagerMuteIsSavedAndRestoredByTheNextLaunch()
    {
        // Mute outlives the scene. After Main is loaded again, the new MainScene starts with every
        // audio source at volume 0 and the unmute button shown, and unmuting sets every volume
        // back to 1.
        MainScene s = Start();
        s.audioManager.PlayAudio("LevelMusic");
        Assert.True(Playing(s, "LevelMusic"));
        s.audioManager.StopAllAudio();
        Assert.False(Playing(s, "LevelMusic"));
        Assert.True(s.muteButton.gameObject.activeSelf);
        Assert.False(s.unmuteButton.gameObject.activeSelf);

        s.muteButton.onClick.Invoke();
        Assert.All(s.audioManager.GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
        Assert.True(s.unmuteButton.gameObject.activeSelf);

        Host.LoadScene(Scenes.Main);
        Host.Frame();
        MainScene next = Scenes.main;
        Assert.NotSame(s, next);
        Assert.All(next.audioManager.GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
        Assert.False(next.muteButton.gameObject.activeSelf);
        next.unmuteButton.onClick.Invoke();
        Assert.All(next.audioManager.GetComponents<AudioSource>(), a => Assert.Equal(1f, a.volume));
        Assert.True(next.muteButton.gameObject.activeSelf);
    }

    [Fact]
    public void AdsBannerInGameplayInterstitialAfterADeathAndTheHeyzapHooks()
    {
        // The Heyzap events are static and are unhooked right after one interstitial shows and
        // hides. The 61 s of menu time lets the later level 2 death show an interstitial. No
        // banner loads before gameplay, and exactly one loads on entering it and stays single
        // after the ad, after which ShouldShowAd is false.
        MainScene s = Start();
        Assert.True(HZInterstitialAd.IsAvailable() && HZIncentivizedAd.IsAvailable());
        int shown = 0, hidden = 0;
        HeyzapManager.AdEvent show = () => shown++, hide = () => hidden++;
        HeyzapManager.OnInterstitialShow += show;
        HeyzapManager.OnInterstitialHide += hide;
        HeyzapManager.instance.ShowInterstitialAd();
        Host.Run(0.1f);
        HeyzapManager.OnInterstitialShow -= show;
        HeyzapManager.OnInterstitialHide -= hide;
        Assert.Equal((1, 1), (shown, hidden));
        Assert.Contains("mediation test suite", Output(() => s.mediationTestButton.onClick.Invoke()));
        s.debugTextButton.onClick.Invoke();
        Assert.True(s.debugTextWrapper.activeSelf);

        Host.Run(61f);
        Assert.Empty(BannerView.loaded);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[2], State.ST_GAMEPLAY);
        Assert.Single(BannerView.loaded);
        RunUntil(() => Time.timeScale < 1f);
        float x = s.player.position.x;
        string output = Output(() => RunUntil(() => s.player.position.x < x));
        Assert.Contains("Heyzap ad shown", output);
        Assert.Single(BannerView.loaded);
        Assert.False(s.adManager.ShouldShowAd());
    }

    [Fact]
    public void NoAdsButtonShowsWhenTheStoreIsReadyAndGoesOnceNoAdsIsOwned()
    {
        // Without UnityPurchasing.pays, the purchase leaves NoAds false and gameplay still loads a
        // banner. With pays set, NoAds turns true only on the next frame and the next gameplay
        // loads no banner. After a reload the no-ads button is destroyed, which Unity-style
        // equality reports as null.
        MainScene s = Start();
        Assert.True(s.noAdsButton.gameObject.activeSelf);
        s.noAdsButton.onClick.Invoke();
        Host.Run(0.1f);
        Assert.False(SaveManager.NoAds);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[1], State.ST_GAMEPLAY);
        Assert.Single(BannerView.loaded);

        Open(s, s.pauseButton, State.ST_PAUSE);
        Open(s, s.pauseHomeButton, State.ST_HOME);
        UnityPurchasing.pays = true;
        s.noAdsButton.onClick.Invoke();
        Assert.False(SaveManager.NoAds);
        Host.Frame();
        Assert.True(SaveManager.NoAds);
        Open(s, s.playButton, State.ST_LEVELSELECT);
        Open(s, s.levelButtons[1], State.ST_GAMEPLAY);
        Assert.Empty(BannerView.loaded);

        Host.LoadScene(Scenes.Main);
        Host.Frame();
        Assert.True(Scenes.main.noAdsButton == null);
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        // Each link button is expected to write an OpenURL line with its page, and Output captures
        // that line.
        MainScene s = Start();
        Assert.Contains("OpenURL https://example.com/", Output(() => s.websiteButton.onClick.Invoke()));
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID", Output(() => s.moreGamesButton.onClick.Invoke()));
    }
}
