// The game's two scenes, built in code with the engine stand-in's objects as the editor's scene files
// would hold them: the real classes joined as the game joins them, serialized fields set by name.
// Art is a blank placeholder (empty sprites, clips without data).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>The main scene's objects that a player presses or looks at.</summary>
public sealed class MainScene
{
    public StateTransition stateTransition;
    public LevelManager levelManager;
    public AudioManager audioManager;
    public CustomAdManager adManager;
    /// <summary>
    /// Keyed by the State name constants; Program.Screen takes the key of whichever root is active
    /// as the screen on show.
    /// </summary>
    public readonly Dictionary<string, GameObject> screens = new Dictionary<string, GameObject>();
    public Button playButton, selectHomeButton, resultNextButton, resultHomeButton, pauseButton, pauseHomeButton;
    public Button muteButton, unmuteButton, noAdsButton, moreGamesButton, websiteButton, mediationTestButton, debugTextButton;
    public Button videoRewardButton, restartButton;
    /// <summary>
    /// Same order as levels, so button i opens level i and button 0 is the endless level.
    /// </summary>
    public readonly List<Button> levelButtons = new List<Button>();
    public readonly List<GameObject> completedMarkers = new List<GameObject>();
    public readonly List<Text> coinHighscores = new List<Text>();
    public PurchaseManager purchaseManager;
    public GameObject endlessResultScreen, debugTextWrapper;
    public Text endlessScoreText;
    public Transform resultCoins, player, cameraTransform;
    public Animator cameraAnimator, fakeTransition;
    /// <summary>
    /// Ordered bottom, middle, top, the same order as JumpButtons, so cat i jumps on
    /// JumpButtons[i].
    /// </summary>
    public readonly Platformer[] cats = new Platformer[3];
    public readonly List<Level> levels = new List<Level>();
    /// <summary>
    /// One list per level, at the same index as levels; the endless level has an empty list.
    /// </summary>
    public readonly List<List<Coin>> coins = new List<List<Coin>>();
    public readonly List<LevelModule> modules = new List<LevelModule>();
}

public static class Scenes
{
    public const string Splash = "Splash";
    public const string Main = "Main";
    /// <summary>
    /// One value for the camera slider, the player slider and the thrown blade's playerSpeed, so
    /// all three move by the same rate.
    /// </summary>
    public const float PlayerSpeed = 4f;
    public static readonly string[] JumpButtons = { "JumpBottom", "JumpMiddle", "JumpTop" };
    /// <summary>
    /// Every name becomes a looping GameSound; the Purr entries match the soundName that each cat's
    /// LatosoSound builds from "Purr" plus its position name.
    /// </summary>
    public static readonly string[] Sounds = { "MenuMusic", "LevelSelectMusic", "LevelMusic", "EndLevelMusic", "PurrBottom", "PurrMiddle", "PurrTop" };

    /// <summary>The last main scene built, and the splash scene's logo.</summary>
    public static MainScene main;
    public static Image logo;

    public static void Register()
    {
        Host.AddScene(Splash, BuildSplash);
        // Each load of the main scene builds it anew and replaces main with the new objects.
        Host.AddScene(Main, () => main = BuildMain());
    }

    static void BuildSplash()
    {
        var logo = Make("Logo");
        // The assignment inside the argument list also keeps the image in Scenes.logo.
        Add<FadeInAndOut>(logo, "fadeinWait", 0.2f, "fadeoutWait", 0.5f, "fadeTime", 0.5f, "img", Scenes.logo = Add<Image>(logo), "startAtZero", true);
        var loader = Make("Loader");
        // A 1-second clip with a Trans event at its 0.5-second midpoint.
        Animator anim = Anim(loader, Clip("Transition", 1f, "Trans", 0.5f));
        Add<LoadSceneAsync>(loader, "levelName", Main, "waitTime", 1.5f, "animHelper", Add<TransitionAnimHelper>(loader, "anim", anim), "anim", anim);
    }

    static MainScene BuildMain()
    {
        var s = new MainScene();

        // Services kept across scenes.
        var ads = Make("Ads");
        // Starts inactive until the debug text is toggled from the credits screen.
        var debugWrapper = Make("DebugText", ads.transform, active: false);
        s.adManager = Add<CustomAdManager>(ads, "TimeBetweenAds", 120f, "debugTextWrapper", debugWrapper, "debugText", Add<Text>(debugWrapper));
        s.debugTextWrapper = debugWrapper;
        Add<HeyzapManager>(Make("Heyzap"), "heyzapTest", false);
        Add<PlayGamesScript>(Make("PlayGames"));
        Add<IAPInitializer>(Make("IAP"));

        // Sound.
        var audio = Make("AudioManager");
        var gameSounds = new List<GameSound>();
        foreach (string sound in Sounds)
            gameSounds.Add(new GameSound { name = sound, clip = new AudioClip { name = sound }, loop = true });
        // The sources container is the AudioManager's own object, which is where Program.Playing
        // looks for the AudioSources.
        s.audioManager = Add<AudioManager>(audio, "sourcesContainer", audio, "gameSounds", gameSounds);

        // Camera.
        var cam = Make("Main Camera");
        // Tagged so that lookups of the main camera by tag find this object.
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        // The camera slides with hasCamera true, while the player root uses the same speed with it
        // false.
        Add<SliderRight>(cam, "speed", PlayerSpeed, "hasCamera", true);
        Add<CameraLimit>(cam);
        s.cameraAnimator = Anim(cam, Clip("Shake", 0.5f), Clip("Stop", 0.1f));
        Add<CameraAnimationManager>(cam, "anim", s.cameraAnimator);
        Add<ResetPosOnLevelReset>(cam, "checkpointManaged", true);
        s.cameraTransform = cam.transform;

        // Menu screens, switched by StateTransition at the midpoint of its transition.
        var canvas = Make("Canvas");
        // Six state roots under the canvas, each created inactive so that only StateTransition
        // decides which one shows.
        foreach (string state in new[] { State.ST_HOME, State.ST_LEVELSELECT, State.ST_GAMEPLAY, State.ST_RESULT, State.ST_CREDITS, State.ST_PAUSE })
            s.screens[state] = Make(state, canvas.transform, active: false);
        var transition = Make("Transition", canvas.transform);
        // Both clips last 1 second and raise Trans at 0.5 seconds.
        Animator transitionAnim = Anim(transition, Clip("Transition", 1f, "Trans", 0.5f), Clip("CloseOpenStateChange", 1f, "Trans", 0.5f));
        var states = new List<State>();
        foreach (KeyValuePair<string, GameObject> screen in s.screens)
            states.Add(new State { name = screen.Key, linkedGameObject = screen.Value });
        // The event is set here, as the editor would serialize it, so StateChangeUEvent is not
        // null.
        s.stateTransition = Add<StateTransition>(transition, "states", states.ToArray(), "myAnim", transitionAnim,
            "myAnimHelper", Add<TransitionAnimHelper>(transition, "anim", transitionAnim), "StateChangeUEvent", new UnityEvent());
        // Captured by the button lambdas below, which resolve the transition when clicked.
        StateTransition st = s.stateTransition;

        // The world: levels and the cats, shown with the gameplay screen.
        Transform world = s.screens[State.ST_GAMEPLAY].transform;
        var lvlMgrObject = Make("LevelManager");
        // levelObjects is the same list object as s.levels, so the levels added by the builder
        // calls below appear in it.
        s.levelManager = Add<LevelManager>(lvlMgrObject, "levelObjects", s.levels);
        // Build order fixes the level indices: endless 0, level 1 and level 2; Program and the
        // level buttons rely on it.
        BuildEndlessLevel(s, world);
        BuildLevel(s, world, 1, false);
        BuildLevel(s, world, 2, true);
        GameObject playerRoot = BuildPlayer(s, world);

        // Gameplay HUD and the endless result screen.
        var hud = Make("HUD", canvas.transform);
        s.pauseButton = Btn("PauseButton", hud.transform, () => st.TransitionToState(State.ST_PAUSE));
        // gamObj is the field's name as the class spells it.
        Add<ActiveOnState>(hud, "gamObj", s.pauseButton.gameObject, "stateToBeActive", State.ST_GAMEPLAY);
        var fake = Make("FakeTransition", canvas.transform);
        s.fakeTransition = Anim(fake, Clip("Transition", 1f, "Trans", 0.5f));
        s.endlessResultScreen = Make("EndlessResult", canvas.transform, active: false);
        s.endlessScoreText = Add<Text>(Make("Score", s.endlessResultScreen.transform));
        var gm = Make("GameManager");
        GameManager gameManager = Add<GameManager>(gm, "fakeTransitionAnim", s.fakeTransition, "animHelper", Add<TransitionAnimHelper>(fake, "anim", s.fakeTransition), "levelResetTime", 1f,
            "pauseButton", s.pauseButton.gameObject, "debugText", Add<Text>(gm), "playerTransform", playerRoot.transform, "resultScreen", s.endlessResultScreen);
        Transform endless = s.endlessResultScreen.transform;
        // Created without a listener because revive needs this button's object first; the listener
        // is added once revive exists.
        s.videoRewardButton = Btn("VideoButton", endless, null);
        var revive = Add<ContinueFromResultScreenEndless>(s.endlessResultScreen, "videoRewardButton", s.videoRewardButton.gameObject);
        s.videoRewardButton.onClick.AddListener(revive.WatchVideoRewardAd);
        s.restartButton = Btn("RestartButton", endless, revive.ContinueRestart);
        // GoingHome runs before the transition to the home screen, the same order the pause
        // screen's home button uses.
        Btn("HomeButton", endless, () => { gameManager.GoingHome(); st.TransitionToState(State.ST_HOME); });

        // Level end sequence: the bowl starts it and it ends on the result screen.
        var bandeja = Make("Bandeja", canvas.transform);
        var levelEnd = Make("LevelEndTransition", canvas.transform);
        // The end sequence runs a 2-second clip that raises RunBandeja at 0.5 seconds and
        // TransitionToResult at 1.5 seconds. It shares transitionAnim with StateTransition.
        Add<TransitionManager>(levelEnd, "bandejaAnimator", Anim(bandeja, Clip("ShootOnce", 1f)), "transitionAnimator", transitionAnim,
            "myAnim", Anim(levelEnd, Clip("FullTransition", 2f, "RunBandeja", 0.5f, "TransitionToResult", 1.5f)), "trans", st);

        // Home.
        Transform home = s.screens[State.ST_HOME].transform;
        s.playButton = Btn("PlayButton", home, () => st.TransitionToState(State.ST_LEVELSELECT));
        AudioManager audioManager = s.audioManager;
        s.muteButton = Btn("MuteButton", home, audioManager.MuteAllAudio);
        s.unmuteButton = Btn("UnmuteButton", home, audioManager.UnmuteAllAudio);
        // Both buttons are handed to MuteButtonHelper, which receives the mute and the unmute
        // button together.
        Add<MuteButtonHelper>(home.gameObject, "muteButton", s.muteButton.gameObject, "unmuteButton", s.unmuteButton.gameObject);
        // No listener here; purchase results are wired to the purchase manager through the
        // IAPButton events below.
        s.noAdsButton = Btn("NoAdsButton", home, null);
        Add<CheckIAPstate>(home.gameObject, "no_ads_button", s.noAdsButton.gameObject);
        s.purchaseManager = Add<PurchaseManager>(home.gameObject, "noAdsButton", s.noAdsButton.gameObject);
        IAPButton purchase = Add<IAPButton>(s.noAdsButton.gameObject, "productId", "levelpackfoo");
        purchase.onPurchaseComplete.AddListener(s.purchaseManager.PurchaseComplete);
        purchase.onPurchaseFailed.AddListener(s.purchaseManager.PurchaseFailed);
        var alvonix = Add<GoToAlvonixPage>(home.gameObject, "androidPlayStore", "https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_ID",
            "appleAppStore", "https://apps.apple.com/developer/YOUR_DEVELOPER_ID");
        s.moreGamesButton = Btn("MoreGamesButton", home, alvonix.GoToPage);
        var openUrl = Add<OpenUrl>(home.gameObject);
        s.websiteButton = Btn("WebsiteButton", home, () => openUrl.OpenURL("https://example.com/"));

        // Level select: one button and coin best per level.
        Transform select = s.screens[State.ST_LEVELSELECT].transform;
        s.selectHomeButton = Btn("HomeButton", select, () => st.TransitionToState(State.ST_HOME));
        var buttons = new List<LevelButton>();
        var sprites = new List<Sprite>();
        // Runs after the levels are built, since it makes one button per entry in s.levels; three
        // levels give Level0 to Level2.
        for (int i = 0; i < s.levels.Count; i++)
        {
            Button button = Btn("Level" + i, select, null);
            GameObject marker = Make("AllCoins", button.transform);
            Text best = Add<Text>(Make("CoinBest", button.transform));
            LevelButton levelButton = Add<LevelButton>(button.gameObject, "myImg", button.GetComponent<Image>(), "myBtn", button, "completedCoinsMarker", marker);
            button.onClick.AddListener(levelButton.GoToLevel);
            // Every button starts locked, so any button the player can press was enabled by the
            // game.
            button.interactable = false;
            // levelNumber is the loop index, so button i shows the best coin count of level i.
            Add<CoinHighscoreForButton>(button.gameObject, "highscoreText", best, "levelNumber", i, "extraProps", Make("CoinIcon", button.transform));
            buttons.Add(levelButton);
            sprites.Add(new Sprite { name = "Level" + i });
            s.levelButtons.Add(button);
            s.completedMarkers.Add(marker);
            s.coinHighscores.Add(best);
        }
        // Buttons and sprites are handed over in level order, together with the level manager.
        Add<LevelButtonsSetter>(select.gameObject, "buttons", buttons.ToArray(), "sprites", sprites.ToArray(), "lvlMngr", s.levelManager);

        // Result: coins shown from a pool of icons, next level and home.
        Transform result = s.screens[State.ST_RESULT].transform;
        s.resultCoins = Make("Coins", result).transform;
        // The prefab root is inactive, so the two coin templates never show, although each
        // template is itself active.
        var prefabs = Make("Prefabs", active: false);
        GameObject coinFull = Make("CoinFull", prefabs.transform);
        Add<Image>(coinFull);
        GameObject coinEmpty = Make("CoinEmpty", prefabs.transform);
        Add<Image>(coinEmpty);
        // Five icons are pooled. counterText is the endless result's score text.
        Add<ResultScreenCoinCounter>(Make("ResultScreenCoinCounter"), "coinCounter", s.resultCoins, "coinFull", coinFull, "coinEmpty", coinEmpty,
            "coinsInPool", 5, "lvlManager", s.levelManager, "counterText", s.endlessScoreText);
        LevelManager levelManager = s.levelManager;
        // NextLevel asks for currentLevel + 1. After level 2 that is 3, which is not below the
        // three levels, so LevelManager marks no level available.
        s.resultNextButton = Btn("NextButton", result, levelManager.NextLevel);
        s.resultHomeButton = Btn("HomeButton", result, () => st.TransitionToState(State.ST_HOME));

        // Pause and credits.
        Transform pause = s.screens[State.ST_PAUSE].transform;
        Btn("ResumeButton", pause, () => st.TransitionToState(State.ST_GAMEPLAY));
        s.pauseHomeButton = Btn("HomeButton", pause, () => { gameManager.GoingHome(); st.TransitionToState(State.ST_HOME); });
        Transform credits = s.screens[State.ST_CREDITS].transform;
        Btn("HomeButton", credits, () => st.TransitionToState(State.ST_HOME));
        // Reaches the ad manager through its static instance when clicked, not through
        // s.adManager.
        s.mediationTestButton = Btn("MediationTestButton", credits, () => CustomAdManager.instance.ShowMediationTest());
        s.debugTextButton = Btn("DebugTextButton", credits, () => CustomAdManager.instance.ToggleDebugText());
        return s;
    }

    static GameObject BuildPlayer(MainScene s, Transform world)
    {
        var playerRoot = Make("Player", world);
        Add<SliderRight>(playerRoot, "speed", PlayerSpeed, "hasCamera", false);
        Add<ResetPosOnLevelReset>(playerRoot, "checkpointManaged", true);
        Animator splash = Anim(Make("HitSplash", playerRoot.transform), Clip("Splash", 0.3f));
        var animators = new Animator[3];
        var helpers = new CatAnimatorHelper[3];
        string[] names = { "Bottom", "Middle", "Top" };
        for (int i = 0; i < 3; i++)
        {
            // Cats are placed at local y 0, 1 and 2, stacked one unit apart.
            var cat = Make("Cat" + names[i], playerRoot.transform, 0, i);
            cat.tag = "Player";
            // A box 1 high, offset 0.5 upward, spans local y 0 to 1, so each stacked cat's box
            // meets the next one's.
            Box(cat, 0.8f, 1f, false, 0f, 0.5f);
            var visuals = Make("Visuals", cat.transform);
            animators[i] = Anim(visuals, Clip("Sit", 1f), Clip("Walk", 1f));
            // jumpStrenght is the field's name as spelled in Platformer. Each cat reads its own
            // entry of JumpButtons.
            s.cats[i] = Add<Platformer>(cat, "myRb", Add<Rigidbody2D>(cat), "pixelsPerUnit", 100, "jumpStrenght", 800f, "gravity", 300f, "maxFallSpeed", 1500f,
                "groundedDistance", 0.1f, "groundedOffset", -0.01f, "velocityOnDeath", new Vector2(0, 600), "visuals", visuals, "JumpUEv", new UnityEvent(),
                "jumpButton", JumpButtons[i], "hitTopDistance", 0.2f, "hitTopOffset", 1.05f);
            // Bottom sits at the cat's origin and Top one unit up, the lower and upper edges of
            // its box.
            s.cats[i].bottom = Make("Bottom", cat.transform).transform;
            s.cats[i].top = Make("Top", cat.transform, 0, 1).transform;
            helpers[i] = Add<CatAnimatorHelper>(cat, "anim", animators[i], "platformer", s.cats[i]);
            // hazardTag matches the "Hazard" tag given to the hazards in the levels.
            Add<PlayerHealth>(cat, "OnPlayerDeathUEv", new UnityEvent(), "hazardTag", "Hazard", "hitSplash", splash);
            Add<LatosoSound>(cat, "animHelper", helpers[i], "soundName", "Purr" + names[i]);
            // The cats are reset with checkpointManaged false, while the player root and the
            // camera use true.
            Add<ResetPosOnLevelReset>(cat, "checkpointManaged", false);
        }
        for (int i = 0; i < 3; i++)
        {
            // The bottom cat gets no lower neighbour and the top cat no upper one; the middle cat
            // links both ways.
            s.cats[i].lowerCat = i > 0 ? s.cats[i - 1] : null;
            s.cats[i].upperCat = i < 2 ? s.cats[i + 1] : null;
        }
        // The arrays are indexed bottom to top, so index 2 feeds the top fields and index 0 the
        // bottom ones.
        Add<SittingAnimationSync>(playerRoot, "animTop", animators[2], "animMid", animators[1], "animBot", animators[0],
            "helperTop", helpers[2], "helperMid", helpers[1], "helperBot", helpers[0]);
        s.player = playerRoot.transform;
        return playerRoot;
    }

    /// <summary>A normal level: coins, a checkpoint, a ghost, a background, the finish and the bowl; the second also a thrown blade and a hazard.</summary>
    static void BuildLevel(MainScene s, Transform world, int number, bool dangerous)
    {
        // Starts inactive; LevelManager.GoToLevel activates only the chosen level's object.
        var root = Make("Level" + number, world, active: false);
        // The camera limit sits at local x 18.
        Transform limit = Make("CameraLimit", root.transform, 18).transform;
        Add<LevelSetterHelper>(root, "cameraLimit", limit);
        // Ground from x -5 to 30 gives one box centred at 12.5 and 35 wide, with its top at y 0.
        Ground(root.transform, -5, 30);
        var coins = new List<Coin>();
        // Three coins, so this level's Level entry records coins = 3.
        foreach (float x in new[] { 3f, 7f, 10f })
        {
            var coin = Make("Coin", root.transform, x, 0.5f);
            Box(coin, 0.5f, 0.5f, true);
            coins.Add(Add<Coin>(coin));
        }
        s.coins.Add(coins);
        Checkpoint(root.transform, 5);
        var ghost = Make("Fantasma", root.transform, 9, 4);
        Add<Fantasma>(ghost, "verticalRange", 0.3f, "opacityRange", 0.2f, "sprite", Add<SpriteRenderer>(ghost));
        Add<Parallaxing>(Make("Background", root.transform, 0, 5), "parallaxFactor", 0.5f);
        if (dangerous)
        {
            var blade = Make("Proyectil", root.transform, 16, 1.5f);
            // Made kinematic so the blade's rigidbody is not moved by physics.
            Add<Rigidbody2D>(blade).isKinematic = true;
            // The detector is a 0.5-wide, 10-tall trigger strip and starts inactive.
            var detector = Make("Detector", blade.transform, active: false);
            Box(detector, 0.5f, 10f, true);
            var sprites = new GameObject[3];
            for (int i = 0; i < 3; i++)
                sprites[i] = Make(((Proyectil.SpriteType)i).ToString(), blade.transform);
            // Shoot lasts 1.5 seconds, raising StartedFlight at 1 second and FinishedFlight at its
            // end.
            Proyectil proyectil = Add<Proyectil>(blade, "anim", Anim(blade, Clip("Shoot", 1.5f, "StartedFlight", 1f, "FinishedFlight", 1.5f)),
                "playerSpeed", PlayerSpeed, "triggerDetector", detector.transform, "sprites", sprites, "right", false);
            Add<ProyectilEditorHelper>(blade, "proy", proyectil);
            var hazard = Make("Hazard", root.transform, 13, 1.5f);
            hazard.tag = "Hazard";
            // A 3-tall box centred at local y 1.5 spans y 0 to 3, the full height of the three
            // stacked cats.
            Box(hazard, 0.5f, 3f, true);
        }
        // The finish trigger sits at x 20 and the bowl at x 23, so the player crosses the finish
        // before landing in the bowl.
        var meta = Make("Meta", root.transform, 20, 0.5f);
        Box(meta, 0.5f, 1f, true);
        Add<MetaTriggerReaction>(meta);
        var fuenton = Make("Fuenton", root.transform, 23, 0.5f);
        Box(fuenton, 0.5f, 1f, true);
        Add<FuentonTriggerReaction>(fuenton);
        s.levels.Add(new Level { levelObject = root, coins = coins.Count, endless = false });
    }

    /// <summary>The endless level: pooled modules, three of each tier; each has a checkpoint and a coin, the hard ones a hazard.</summary>
    static void BuildEndlessLevel(MainScene s, Transform world)
    {
        var root = Make("Endless", world, active: false);
        // The endless level hands on a null camera limit through CameraLimit.
        Add<LevelSetterHelper>(root, "cameraLimit", null);
        var tiers = new List<LevelModule[]>();
        foreach (string tier in new[] { "Easy", "Mid", "Hard" })
        {
            var modules = new LevelModule[3];
            for (int i = 0; i < 3; i++)
            {
                // Each module starts inactive under the endless root.
                var module = Make(tier + i, root.transform, active: false);
                // Ground from 0 to 8 matches the anchors at x 0 and 8, so every module is 8 units
                // long.
                Ground(module.transform, 0, 8);
                Transform left = Make("LeftAnchor", module.transform).transform;
                Checkpoint(module.transform, 1);
                var coin = Make("Coin", module.transform, 3, 0.5f);
                Box(coin, 0.5f, 0.5f, true);
                Add<Coin>(coin);
                if (tier == "Hard")
                {
                    var hazard = Make("Hazard", module.transform, 6, 0.5f);
                    hazard.tag = "Hazard";
                    Box(hazard, 0.5f, 1f, true);
                }
                modules[i] = Add<LevelModule>(module, "leftAnchor", left, "rightAnchor", Make("RightAnchor", module.transform, 8).transform);
                s.modules.Add(modules[i]);
            }
            tiers.Add(modules);
        }
        // Modules spawn within 6 units and despawn at 2. Mid modules come at 6 seconds and hard
        // ones at 10.
        Add<PoolingLevelTiles>(root, "firstAnchor", Make("FirstAnchor", root.transform).transform, "modulesSpawnDistance", 6f, "modulesDespawnDistance", 2f,
            "easyModules", tiers[0], "midModules", tiers[1], "hardModules", tiers[2], "timeToMidModules", 6f, "timeToHardModules", 10f);
        // Coins is 0 here even though each module holds a coin.
        s.levels.Add(new Level { levelObject = root, coins = 0, endless = true });
        // Keeps s.coins aligned index for index with s.levels.
        s.coins.Add(new List<Coin>());
    }

    static void Ground(Transform parent, float from, float to)
    {
        // Centred between from and to and as wide as their gap, at y -0.5 so the top face is y 0.
        // For example, 0 to 8 gives a box centred at 4 and 8 wide.
        Box(Make("Ground", parent, (from + to) / 2, -0.5f), to - from, 1f, false);
    }

    static Checkpoint Checkpoint(Transform parent, float x)
    {
        var checkpoint = Make("Checkpoint", parent, x, 0.5f);
        Box(checkpoint, 0.5f, 1f, true);
        return Add<Checkpoint>(checkpoint);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set first, so the position below is relative to it.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, after the object is placed.
        go.SetActive(active);
        return go;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var go = Make(name, parent);
        // The Image is added before the Button because LevelButton later reads it with
        // GetComponent.
        Add<Image>(go);
        var button = Add<Button>(go);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float x = 0, float y = 0)
    {
        return Add<BoxCollider2D>(go, "size", new Vector2(width, height), "isTrigger", trigger, "offset", new Vector2(x, y));
    }

    static AnimationClip Clip(string name, float length, params object[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        // Events are read in pairs of name and time. The time must be a boxed float: an int such
        // as 1 throws InvalidCastException, and an odd count runs past the end of the array.
        for (int i = 0; i < events.Length; i += 2)
            clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = (float)events[i + 1] });
        return clip;
    }

    static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        return Add<Animator>(go, "runtimeAnimatorController", new RuntimeAnimatorController { animationClips = clips });
    }

    /// <summary>Adds a component and sets its serialized fields, given as name, value pairs.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks up the base types because GetField does not return private fields declared on
            // a base class. A name found on no type runs t to null and throws
            // NullReferenceException.
            for (System.Type t = typeof(T); field == null; t = t.BaseType)
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // SetValue throws when the value's type cannot be assigned to the field.
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
