// Scene 0, built in code as the engine's scene file would hold it: the objects, children, tags,
// components, field values and button wiring that the game's scripts expect.
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Scene0
{
    /// <summary>
    /// Sets the tag, then the parent, then the active flag last, so objects are built active unless
    /// asked otherwise; with no parent the object stays at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object named name under parent and puts a fresh T on it, returning the component
    /// rather than the object.
    /// </summary>
    static T Add<T>(Transform parent, string name, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Image goes on the button's own object, not a child, so a button's first child is
    /// whatever the caller adds next; a button given no listener here acts only if a script adds
    /// one later.
    /// </summary>
    static Button Button(Transform parent, string name, UnityAction onClick = null)
    {
        Button button = Add<Button>(parent, name);
        button.gameObject.AddComponent<Image>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static BoxCollider2D Box(GameObject go, float size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }

    /// <summary>
    /// Every clip is set to 0.5 seconds; endEvent holds the name each caller passes,
    /// OnCharacterAnimationEnd or OnThemeAnimationEnd.
    /// </summary>
    static Animation Clip(GameObject go, string endEvent)
    {
        Animation clip = go.AddComponent<Animation>();
        clip.endEvent = endEvent;
        clip.length = 0.5f;
        return clip;
    }

    /// <summary>
    /// Builds one cube with the Cube tag, which the host's steps list filters on; Build calls it
    /// twice, once for the prefab asset and once for the first live cube, both built with the same
    /// Material reference.
    /// </summary>
    static GameObject Cube(Material material)
    {
        GameObject cube = Make("Cube", null, true, "Cube");
        cube.AddComponent<SpriteRenderer>().material = material;
        Box(cube, 0.3f);
        Animator animator = cube.AddComponent<Animator>();
        animator.exitTrigger = "spawn";
        animator.behaviours.Add(new SetCubePosition());
        // Right and Left mirror each other at x plus and minus 0.539 and share y 0.647, both
        // tagged Death; Fall, Highlight and Coin start inactive.
        Box(Make("Right", cube.transform, true, "Death"), 0.3f).transform.localPosition = new Vector3(0.539f, 0.647f, 0);
        Box(Make("Left", cube.transform, true, "Death"), 0.3f).transform.localPosition = new Vector3(-0.539f, 0.647f, 0);
        Box(Make("Fall", cube.transform, false, "Fall"), 0.3f);
        Make("Highlight", cube.transform, false).AddComponent<SpriteRenderer>();
        Make("Coin", cube.transform, false).AddComponent<Animator>();
        return cube;
    }

    /// <summary>
    /// Returns what MakeAsset gives back, not the object made here; the collider sits 1 below the
    /// obstacle's origin.
    /// </summary>
    static GameObject Obstacle(int number)
    {
        GameObject obstacle = Make("Obstacle" + number, null, true, "Obstacle");
        obstacle.AddComponent<SpriteRenderer>();
        obstacle.AddComponent<Animator>();
        Box(obstacle, 0.3f).offset = new Vector2(0, -1);
        return Engine.MakeAsset(obstacle);
    }

    static void Assets()
    {
        // The leaderboard cell is registered under Prefabs/leaderboard_cell in Engine.resources;
        // its Image child is found through place_holder right after that is made, so place_holder
        // must be added first.
        GameObject cell = Make("leaderboard_cell");
        cell.AddComponent<Image>();
        Add<Image>(cell.transform, "place_holder");
        Add<Image>(cell.transform.Find("place_holder"), "Image");
        Add<Text>(cell.transform, "name");
        Add<Text>(cell.transform, "score");
        Add<Text>(cell.transform, "Counter");
        Add<Image>(cell.transform, "Trophies");
        Engine.resources["Prefabs/leaderboard_cell"] = Engine.MakeAsset(cell);
    }

    static SoundManager Sounds()
    {
        // Loads each clip by path into its field; MakeAsset's return value is not kept, and the
        // SoundManager handed back is the one on the object built here.
        GameObject go = Make("SoundManager");
        SoundManager sounds = go.AddComponent<SoundManager>();
        sounds.mAudio = go.AddComponent<AudioSource>();
        sounds.mFallDeathSound = Resources.Load<AudioClip>("Sounds/FallDeath");
        sounds.mObstacleDeathSound = Resources.Load<AudioClip>("Sounds/ObstacleDeath");
        sounds.JumpSound1 = Resources.Load<AudioClip>("Sounds/Jump1");
        sounds.JumpSound2 = Resources.Load<AudioClip>("Sounds/Jump2");
        sounds.JumpSound3 = Resources.Load<AudioClip>("Sounds/Jump3");
        sounds.mButtonSound = Resources.Load<AudioClip>("Sounds/Button");
        sounds.mScoreSound = Resources.Load<AudioClip>("Sounds/Score");
        sounds.mCoinPickSound = Resources.Load<AudioClip>("Sounds/CoinPick");
        sounds.mClaimReward = Resources.Load<AudioClip>("Sounds/ClaimReward");
        Engine.MakeAsset(go);
        return sounds;
    }

    public static void Build()
    {
        Assets();
        // cubeMaterial is one reference shared by the prefab cube, the first live cube and the
        // camera's cubeMaterial field.
        Material cubeMaterial = Resources.Load<Material>("CubeMaterial");
        GameObject cubePrefab = Engine.MakeAsset(Cube(cubeMaterial));

        // The service objects GPG, Ads, IAP, FB, AppsFlyer and FPS are each made at the root with
        // one script; gpg, iap and fb are kept because buttons and other scripts point at them.
        GPGDemo gpg = Make("GPG").AddComponent<GPGDemo>();
        Make("Ads").AddComponent<Ads>().ifTestAds = true;
        IAPManager iap = Make("IAP").AddComponent<IAPManager>();
        FacebookScript fb = Make("FB").AddComponent<FacebookScript>();
        Make("AppsFlyer").AddComponent<AppFlyerInitializer>();
        Make("FPS").AddComponent<FPSDisplay>();
        GameObject managerObject = Make("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        EconomyStore store = managerObject.AddComponent<EconomyStore>();
        CubePathGenerator path = Make("PathGenerator").AddComponent<CubePathGenerator>();
        // firstCube is the live starting cube later given to path.currentCube, separate from the
        // prefab asset made above.
        GameObject firstCube = Cube(cubeMaterial);
        GameObject cubePosition = Make("CubePosition");

        // The player's collider is 0.2, smaller than the cubes' 0.3, and its GroundCheck child
        // sits 0.15 below its origin.
        GameObject playerObject = Make("Player", null, true, "Player");
        playerObject.AddComponent<SpriteRenderer>();
        Box(playerObject, 0.2f);
        PlayerController player = playerObject.AddComponent<PlayerController>();
        Make("GroundCheck", playerObject.transform).transform.localPosition = new Vector3(0, -0.15f, 0);
        Make("DeathEffect", playerObject.transform, false);
        // PlayerPos is the object the host's show command reads as the cursor; it also goes to the
        // manager as mDummyPlayer and to the player as playerPos.
        GameObject playerPos = Make("PlayerPos");

        GameObject cameraObject = Make("Main Camera", null, true, "MainCamera");
        cameraObject.transform.position = new Vector3(0, 3.5f, -10);
        cameraObject.AddComponent<Camera>();
        SmoothCamera2D smooth = cameraObject.AddComponent<SmoothCamera2D>();
        smooth.cubeMaterial = cubeMaterial;
        smooth.cubeGradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(new Color(1, 0.6f, 0.8f, 1), 1) } };
        cameraObject.AddComponent<ScreenShotHandler>();
        // A child at local (0, -5.6, 10) under a camera at (0, 3.5, -10) lands at world (0, -2.1,
        // 0) with default parent rotation and scale, giving a 20 by 1 strip that moves with the
        // camera.
        GameObject gameOverTrigger = Make("GameOver", cameraObject.transform);
        gameOverTrigger.transform.localPosition = new Vector3(0, -5.6f, 10);
        Box(gameOverTrigger, 1f).size = new Vector2(20, 1);
        GameOver gameOver = gameOverTrigger.AddComponent<GameOver>();

        GameObject bg = Make("BGQuad");
        bg.AddComponent<MeshRenderer>();
        GameObject overlay = Make("BGQuadOverlay");
        overlay.AddComponent<MeshRenderer>();
        overlay.AddComponent<moveTexture>().BGQuad = bg.transform;

        // Panels are the Canvas's direct children; the host's show command lists only active ones,
        // so at build time that is MainMenu and SocialLeaderboard, every other panel being made
        // inactive.
        Transform canvas = Make("Canvas").transform;

        Transform menu = Make("MainMenu", canvas).transform;
        Label(menu, "Best", "BEST");
        Text highScore = Label(menu, "HighScore", "0");
        Text coins = Label(menu, "Coins", "0");
        coins.gameObject.AddComponent<Animation>();
        // Button names match the method each calls, and the host's click command finds buttons by
        // that name, so renaming one changes the command that presses it.
        Button(menu, "PlayGameButton", () => manager.PlayGameButton());
        Button(menu, "OpenStore", store.OpenStore);
        // Mute and Leaderboard get no listener here; they are handed to manager.muteButton and
        // leaderboard.mFBbutton below.
        Button mute = Button(menu, "Mute");
        Button leaderboardButton = Button(menu, "Leaderboard");
        Button(menu, "ShowLeaderboardUIAllTime", manager.ShowLeaderboardUIAllTime);
        Button(menu, "ShowLeaderboardToday", manager.ShowLeaderboardToday);
        Button(menu, "ShowAchievements", manager.ShowAchievements);
        Button(menu, "LogIn", gpg.LogIn);
        Button(menu, "OnLogOut", gpg.OnLogOut);
        Button(menu, "FacebookShare", fb.FacebookShare);
        Button(menu, "FacebookGameRequest", fb.FacebookGameRequest);
        Button(menu, "FacebookInvite", fb.FacebookInvite);
        Button(menu, "RestorePurchases", iap.RestorePurchases);

        Transform gameplay = Make("GameplayUI", canvas, false).transform;
        Label(gameplay, "StartHint", "Tap left or right to jump");
        Text score = Label(gameplay, "Score", "0");
        score.gameObject.AddComponent<Animation>();
        Button(gameplay, "JumpLeft", player.JumpLeft);
        Button(gameplay, "JumpRight", player.JumpRight);

        Transform over = Make("GameOverUI", canvas, false).transform;
        Text total = Label(over, "TotalScore", "0");
        Text best = Label(over, "BestRecord", "");
        Button(over, "RestartGame", manager.RestartGame);
        Button(over, "MainMenuButton", manager.MainMenuButton);
        Transform shares = Make("ShareButtons", over).transform;
        Button(shares, "Share", () => manager.Share());
        Button(shares, "TakeScreenShot", manager.TakeScreenShot);
        Transform screenShot = Make("ScreenShotView", over, false).transform;
        Text screenShotScore = Label(screenShot, "ScreenShotScore", "0");
        Text screenShotBest = Label(screenShot, "ScreenShotHighestScore", "");

        // The rewarded panel keeps its contents in a Dialog child; the panel object itself is what
        // manager.RewardedVideoPanel gets.
        GameObject rewarded = Make("RewardedVideoPanel", canvas, false);
        Transform dialog = Make("Dialog", rewarded.transform).transform;
        Label(dialog, "Title", "Watch a video to continue?");
        Add<Image>(dialog, "Timer").fillAmount = 0;
        Button(dialog, "ShowResult", player.ShowResult);
        Button(dialog, "WatchVideo");
        Button(dialog, "ContinueVideo");

        GameObject exit = Make("ExitPanel", canvas, false);
        Label(exit.transform, "Question", "Do you want to exit?");
        Button(exit.transform, "YesButtonPressed", manager.YesButtonPressed);
        Button(exit.transform, "NoButtonPressed", manager.NoButtonPressed);

        GameObject feedBack = Make("FeedBackPanel", canvas, false);
        Label(feedBack.transform, "Question", "Enjoying the game? Rate us!");
        Button(feedBack.transform, "FeedBackButtonPressed", manager.FeedBackButtonPressed);
        Button(feedBack.transform, "NoThanksButtonPressed", manager.NoThanksButtonPressed);

        GameObject storeUI = Make("Store", canvas, false);
        Transform shop = storeUI.transform;
        Text storeCoins = Label(shop, "StoreCoins", "0");
        storeCoins.gameObject.AddComponent<Animation>();
        Button characterTab = Button(shop, "SelectCharacterScreen", store.SelectCharacterScreen);
        // The two tabs start with opposite Dim states, the character tab's hidden and the theme
        // tab's shown, alongside Characters active and Themes inactive below.
        Make("Dim", characterTab.transform, false);
        Button themeTab = Button(shop, "SelectThemeScreen", store.SelectThemeScreen);
        Make("Dim", themeTab.transform);
        GameObject characters = Make("Characters", shop);
        GameObject[] items = new GameObject[15];
        for (int i = 0; i < items.Length; i++)
        {
            // A copy per pass: the lambda captures id, and capturing i instead would give every
            // button the loop's final value, 15.
            int id = i;
            items[i] = Button(characters.transform, "PlayerSelect" + i, () => store.PlayerSelect(id)).gameObject;
            Clip(items[i], "OnCharacterAnimationEnd");
            // mAnimId equals the item's index, the same number its button passes to PlayerSelect.
            items[i].AddComponent<CheckAnimationEnd>().mAnimId = i;
            Add<Image>(items[i].transform, "Picture");
        }
        GameObject themes = Make("Themes", shop, false);
        GameObject[] themeItems = new GameObject[7];
        for (int i = 0; i < themeItems.Length; i++)
        {
            // Same per-pass copy as above, so SelectTheme gets 0 to 6.
            int id = i;
            themeItems[i] = Button(themes.transform, "SelectTheme" + i, () => store.SelectTheme(id)).gameObject;
            themeItems[i].AddComponent<Outline>();
            Clip(themeItems[i], "OnThemeAnimationEnd");
            themeItems[i].AddComponent<CheckAnimationEnd>().mAnimId = i;
        }
        // ShareCount sits on theme 2 and becomes store.SpaceThemeText below.
        Text spaceTheme = Label(themeItems[2].transform, "ShareCount", "0/10");
        GameObject info = Make("InfoPanel", shop, false);
        Text description = Label(info.transform, "Description", "");
        Button(info.transform, "OkButton", store.OkButton);
        GameObject unlock = Button(info.transform, "OnUnlockButton", store.OnUnlockButton).gameObject;
        Button(shop, "Selected", store.Selected);
        Button(shop, "BackToManiMenu", store.BackToManiMenu);
        Button tenCoins = Button(shop, "AddTenCoinByWatchingVideo", store.AddTenCoinByWatchingVideo);
        // TenCoins is the button's first and only child, which store.TenCoinsImage relies on
        // through GetChild(0); adding a child before it would hand the store a different object.
        Add<Image>(tenCoins.transform, "TenCoins").gameObject.AddComponent<Animation>();
        Button fiveCoins = Button(shop, "AddFiveCoinsByShare", store.AddFiveCoinsByShare);
        GameObject fiveCoinsImage = Add<Image>(fiveCoins.transform, "FiveCoins").gameObject;
        Text shareCounter = Label(fiveCoins.transform, "ShareCounter", "0/10");
        // RemoveAds gets no listener here and is handed to store.RemoveAds; its price text is a
        // child of RemoveAdsPrice, not of the button.
        Button removeAds = Button(shop, "RemoveAds");
        Image removeAdsPrice = Add<Image>(shop, "RemoveAdsPrice");
        Label(removeAdsPrice.transform, "Price", "$1.99");
        Button(shop, "BuyProductCoinPurhase", iap.BuyProductCoinPurhase);
        Text popUp = Label(shop, "PopUp", "");
        // Label takes no active flag, so PopUp is switched off after it is made.
        popUp.gameObject.SetActive(false);

        GameObject social = Make("SocialLeaderboard", canvas);
        Transform board = social.transform;
        SocialLeaderBoard leaderboard = social.AddComponent<SocialLeaderBoard>();
        Label(board, "Title", "Leaderboard");
        Button(board, "ClosedPressed", leaderboard.ClosedPressed);
        // These tabs follow the store's pattern: the friends tab's Dim starts hidden, the global
        // tab's shown.
        Button friendsTab = Button(board, "OpenFriendsLeaderboard", leaderboard.OpenFriendsLeaderboard);
        Make("Dim", friendsTab.transform, false);
        Button globalTab = Button(board, "OpenGlobalLeaderboard", leaderboard.OpenGlobalLeaderboard);
        Make("Dim", globalTab.transform);
        GameObject loader = Label(board, "Loader", "Loading...").gameObject;
        GameObject friendsScroll = Add<ScrollRect>(board, "FriendsScroll").gameObject;
        // Each scroll view gets a Content child, which the leaderboard receives as mLBContent or
        // mGlobalContent.
        Transform friendsContent = Make("Content", friendsScroll.transform).transform;
        GameObject globalScroll = Add<ScrollRect>(board, "GlobalScroll").gameObject;
        Transform globalContent = Make("Content", globalScroll.transform).transform;
        // Logout gets no listener here and goes to leaderboard.LogoutButton.
        Button logout = Button(board, "Logout");

        // From here on, references are set by hand where a scene file would hold serialized
        // fields; a field not set here keeps its default.
        manager.mScoreCounter = score;
        manager.mPlayer = playerObject.transform;
        manager.mDummyPlayer = playerPos.transform;
        manager.mMainMenuUI = menu;
        manager.mGameOverUI = over;
        manager.mGameplayUI = gameplay;
        manager.mCamera = smooth;
        manager.mhighestScore = highScore;
        manager.mHighestScoreGameOver = best;
        manager.mTotalScore = total;
        manager.SoundManager = Sounds();
        manager.RewardedVideoPanel = rewarded;
        manager.playGames = gpg;
        manager.mMuteImage = Resources.Load<Sprite>("UI/Mute");
        manager.mUnmuteImage = Resources.Load<Sprite>("UI/Unmute");
        manager.muteButton = mute;
        manager.ScreenShotScore = screenShotScore;
        manager.ScreenShotHighestScore = screenShotBest;
        manager.ExitPanel = exit;
        manager.FeedBackPanel = feedBack;
        manager.mStoreUI = storeUI;
        manager.SocialLeaderboard = social;

        store.mCoinsText = coins;
        store.Player = playerObject;
        store.MainMenuUi = menu.gameObject;
        store.Store = storeUI;
        store.mUnlock = unlock;
        store.mCharactersBtn = characterTab;
        store.mThemesBtn = themeTab;
        store.mCharscterScrollBar = characters;
        store.mThemeScrollBar = themes;
        store.mInfoPanel = info;
        store.mUnlockDescription = description;
        store.players = items;
        // One cost per character, matching the 15 entries of items; indices 0 and 3 cost 0, the
        // rest 100.
        store.Cost = new[] { 0, 100, 100, 0, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };
        store.PopUp = popUp;
        store.mCoinText = storeCoins;
        store.mRewardedVideoButton = tenCoins.gameObject;
        store.TenCoinsImage = tenCoins.transform.GetChild(0).gameObject;
        store.mShareCounter = shareCounter;
        store.mFiveCoinsImage = fiveCoinsImage;
        store.RemoveAds = removeAds;
        store.RemoveAdsPrice = removeAdsPrice;
        store.SpaceThemeText = spaceTheme;
        store.cubePathGenerator = path;
        store.BGQuad = bg;
        store.BGQuadOverlay = overlay;
        store.playGames = gpg;
        store.Themes = themeItems;

        path.currentCube = firstCube;
        path.NextCubePrefab = cubePrefab;
        path.player = player;
        // NextCubePrefab is the asset from the first Cube call, and the obstacles are the three
        // assets Obstacle1 to Obstacle3.
        path.obstacles = new[] { Obstacle(1), Obstacle(2), Obstacle(3) };
        path.cubePosition = cubePosition;

        player.mGameManager = manager;
        player.mCubeGenerator = path;
        player.playerPos = playerPos;
        player.mCamera = smooth;
        player.playGames = gpg;

        gameOver.mGameManager = manager;
        gameOver.player = player;

        leaderboard.mMianmmenu = menu.gameObject;
        leaderboard.mLBContent = friendsContent;
        leaderboard.mGlobalContent = globalContent;
        leaderboard.player = playerObject;
        leaderboard.mFBbutton = leaderboardButton;
        leaderboard.mLoader = loader;
        leaderboard.gameManager = manager;
        leaderboard.LogoutButton = logout;
        leaderboard.Friends = friendsTab;
        leaderboard.Global = globalTab;
        leaderboard.FriendsScrollReact = friendsScroll;
        leaderboard.GlobalScrollReact = globalScroll;
    }
}
