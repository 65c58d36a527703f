/*
 * Builds the two scenes the host can load, entirely in code. Register gives Engine a builder for
 * each scene name. Each builder creates objects through Make, Label and Box, sets the public
 * fields that link scripts to one another and to the field's geometry, and then calls FillBlanks
 * for whatever is still null. In BuildMain, positions are worked out from the camera's visible
 * width, so the batter, stump and ball spots follow the screen's aspect ratio. Statement order
 * matters: fields set by hand must be assigned before FillBlanks, and code that reads filled-in
 * fields must come after it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine reads from the scene files: SplashScene and MainScene built from the game's
/// scripts, each on its own object, wired as a scene file wires them: the screens each script
/// names, and the field's geometry (camera, ball spots, batter, bat and stump boxes, the opponent
/// view). Any other public engine-typed field left empty gets a blank object named after it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host.Start calls this before its first Engine.LoadScene, so both names have to be registered
    /// by then.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("SplashScene", BuildSplash);
        Engine.RegisterScene("MainScene", BuildMain);
    }

    /// <summary>
    /// Objects made with active false, which covers most panels here, stay hidden until some script
    /// activates them. A child also stays hidden while any parent is inactive. A null parent leaves
    /// the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the new component, not the object; callers that need the object go through
    /// .gameObject.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Labels left with the default empty text don't appear in Host.Show, which skips empty Text,
    /// until a script writes to them.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Width and height are in field units, and the depth of 1 makes boxes at the same z overlap.
    /// Marking the box as a trigger makes contacts arrive as trigger entries, such as the ones
    /// BigBat passes on to Bat.MyOnTriggerEnter.
    /// </summary>
    static BoxCollider Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1f);
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Builds the managers that need to exist before MainScene, each active and at the root.
    /// GeneralManager keeps itself across scene loads, so MainScene's scripts can reach it through
    /// GeneralManager.instance.
    /// </summary>
    static void BuildSplash()
    {
        Make<SplashScreen>("SplashScreen");
        // Image and SplashImageAnim go on the same object; .gameObject chains from the added Image
        // back to that object.
        Make("SplashImage").AddComponent<Image>().gameObject.AddComponent<SplashImageAnim>();
        Make<GeneralManager>("GeneralManager");
        Make<FirebaseRemoteConfigManager>("FirebaseRemoteConfigManager");
        Make<AdMob>("AdMob");
        Make<BannerAdManager>("BannerAdManager");
        Make<GoogleAnalyticsV4>("GoogleAnalyticsV4");
        Make<MissionManager>("MissionManager");
        Make<ChallengeManager>("ChallengeManager");
        Make<MyCustomAdManager>("MyCustomAdManager");
        Make<FPSDisplayScript>("FPSDisplay");
        FillBlanks();
    }

    static void BuildMain()
    {
        // Camera: size 5 on 1920x1080 gives a field of 17.8 x 10 units.
        Camera cam = Make<Camera>("Main Camera");
        cam.orthographicSize = 5f;
        // Screen.width and Screen.height are divided only after the float size has been multiplied
        // in, so nothing is cut off by integer division. Worked example: 2 × 5 × 1920 / 1080 ≈
        // 17.78 units wide.
        float width = 2 * cam.orthographicSize * Screen.width / Screen.height;
        // One eighth in from the left edge. With a width of 17.78 that is -8.89 + 2.22 ≈ -6.67.
        float batsmanX = -width / 2 + width / 8;

        GameObject canvas = Make("Canvas");
        // Every field object hangs under this parent. Because it starts inactive, the whole field
        // stays hidden while it is off.
        GameObject parent3D = Make("Parent3DObject", null, false);
        GameObject gamePanel = Make("GamePanel", canvas, false);
        GameObject loadingPanel = Make("LoadingPanel", canvas, false);
        Label("LoadingText", loadingPanel, "Loading...");
        GameObject modeScreen = Make("GameModeSelectionScreen", canvas, false);
        GameObject challengeScreen = Make("ChallengeScreenPanel", canvas, false);
        GameObject missionScreen = Make("MissionScreenPanel", canvas, false);
        GameObject betScreen = Make("BetScreenPanel", canvas, false);
        GameObject exitPopUp = Make("ExitPopUpPanel", canvas, false);

        GameManager gm = Make<GameManager>("GameManager");
        gm.cam = cam;
        gm.countDownPanel = Make("CountDownPanel", canvas, false);
        gm.countdown_3 = Label("Countdown3", gm.countDownPanel, "3").gameObject;
        gm.countdown_2 = Label("Countdown2", gm.countDownPanel, "2").gameObject;
        gm.countdown_1 = Label("Countdown1", gm.countDownPanel, "1").gameObject;
        gm.countdown_GO = Label("CountdownGO", gm.countDownPanel, "GO").gameObject;
        gm.ingameNotificationBG = Make("IngameNotification", canvas, false);
        gm.notificationtext = Label("IngameNotificationText", gm.ingameNotificationBG);
        gm.genericNotificationBG = Make("GenericNotification", canvas, false);
        gm.genericNotificationtext = Label("GenericNotificationText", gm.genericNotificationBG);
        gm.animated6Runs = Label("Animated6Runs", gamePanel, "SIX").gameObject;
        gm.animated4Runs = Label("Animated4Runs", gamePanel, "FOUR").gameObject;
        gm.animatedTextStrike = Label("AnimatedStrike", gamePanel, "STRIKE").gameObject;
        // Label has no active parameter, so these banners are created visible and then hidden
        // here. Bat.ShowRunsAnimation shows them for 1.5 s.
        foreach (GameObject animated in new[] { gm.animated6Runs, gm.animated4Runs, gm.animatedTextStrike }) animated.SetActive(false);
        gm.chaseObject = Make("ChaseObject", gamePanel, false);
        gm.chasePersonName = Label("ChasePersonName", gm.chaseObject);
        gm.scoreToBeChasedText = Label("ScoreToBeChased", gm.chaseObject);
        gm.wicketPoint = Make("WicketPoint", parent3D, false);
        gm.powerUp_Cashpack = Make("PowerUpCashpack", parent3D, false);
        gm.powerUp_Cashpack.AddComponent<PowerUp>().type = GameManager.PowerUpType.POWERUP_CASHPACK;
        Box(gm.powerUp_Cashpack, 1.5f, 1.5f);

        SoundManager sound = Make<SoundManager>("SoundManager");
        Make<StoreManager>("StoreManager");
        MyCrossPromotion promotion = Make<MyCrossPromotion>("MyCrossPromotion");
        promotion.portraitAdGO = Make("PortraitAd", canvas, false);
        promotion.landscapeAdGO = Make("LandscapeAd", canvas, false);

        // The field: the batter on the left, the ball coming from the right toward one of three
        // spots behind the batter. The bat's box covers all three lines; the stump only the middle
        // one, so a ball not hit is out on the middle line and a strike on the others. Each box is
        // wider than the ball's step in one frame.
        GameObject batsman = Make("Batsman", parent3D);
        // The ball spots and the stump are placed relative to this x, so the field keeps its
        // layout on any screen width.
        batsman.transform.localPosition = new Vector3(batsmanX, -1f, 0f);
        batsman.transform.localScale = new Vector3(1f, 3f, 1f);
        batsman.AddComponent<Animation>();
        batsman.AddComponent<Renderer>().materials = new[] { new Material(), new Material(), new Material() };
        batsman.AddComponent<ColorForPantShirt>();
        Batsman shadow = batsman.AddComponent<Batsman>();
        shadow.blobShadow = Make<Image>("BlobShadow", parent3D);
        GameObject bat = Make("Bat", batsman);
        bat.AddComponent<Bat>();
        BigBat bigBat = Make<BigBat>("BigBat", parent3D);
        bigBat.originalBatTransform = bat.transform;
        // The hit box sits on BigBat, not on the bat, and BigBat only holds the bat's transform.
        // Its height of 3.6 is the height the field comment relies on.
        Box(bigBat.gameObject, 1f, 3.6f);
        GameObject stump = Make("Stump", parent3D);
        // The stump box spans y -1.5 to -0.5, so it contains the middle spot line at y -1 but not
        // the lines at 0.5 and -2.5. At x ≈ -7.87 it also lies between the batter (-6.67) and the
        // spots (-8.67), so a ball heading for the middle spot passes through it.
        stump.transform.localPosition = new Vector3(batsmanX - 1.2f, -1f, 0f);
        Box(stump, 1f, 1f);

        BatsManManager batsManager = Make<BatsManManager>("BatsManManager");
        batsManager.batsman = batsman;
        batsManager.bat = bat;

        BallManager balls = Make<BallManager>("BallManager");
        Ball ball = Make<Ball>("Ball", parent3D);
        // The ball starts at the screen's centre, on the middle line.
        ball.transform.localPosition = new Vector3(0f, -1f, 0f);
        ball.ShouldDetectCollisionWithStump = true;
        ball.trail = Make("Trail", ball.gameObject, false);
        Box(ball.gameObject, 0.3f, 0.3f);
        balls.currentBallLeft = ball;
        balls.testBall = Make("TestBall", parent3D, false);
        balls.tuppaLine = Make("TuppaLine", parent3D);
        // Set at y -3.5, one and a half units below the lowest ball spot at -2.5.
        balls.tuppaLine.transform.localPosition = new Vector3(0f, -3.5f, 0f);
        balls.ballSpot1 = Make("BallSpot1", parent3D).transform;
        balls.ballSpot2 = Make("BallSpot2", parent3D).transform;
        balls.ballSpot3 = Make("BallSpot3", parent3D).transform;
        // The spots are 1.5 units apart and all two units behind the batter: x ≈ -8.67 for a
        // batter at -6.67.
        balls.ballSpot1.localPosition = new Vector3(batsmanX - 2f, 0.5f, 0f);
        balls.ballSpot2.localPosition = new Vector3(batsmanX - 2f, -1f, 0f);
        balls.ballSpot3.localPosition = new Vector3(batsmanX - 2f, -2.5f, 0f);
        balls.dummyBallForMultiplayer = Make<DummyBallForMultiplayer>("DummyBall", parent3D);
        // The dummy ball starts where the real ball starts, so both begin each delivery from the
        // same point.
        balls.dummyBallForMultiplayer.transform.localPosition = ball.transform.localPosition;

        RingManager rings = Make<RingManager>("RingManager");
        rings.ring = Make<Image>("Ring", parent3D);

        // The opponent view: a quarter-size copy of the field at the top right, whose ball follows
        // the dummy ball and meets the opponent's bat.
        MultiplayerManager multiplayer = Make<MultiplayerManager>("MultiplayerManager");
        multiplayer.opponentGameScreen = Make("OpponentGameScreen", canvas, false);
        // Integer division gives whole pixels: 1920 / 4 = 480 by 1080 / 4 = 270.
        multiplayer.opponentGameScreen.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 4);
        // x = width / 4 ≈ 4.44 and y 2.5 put the view's centre in the upper-right quarter.
        multiplayer.opponentGameScreen.transform.localPosition = new Vector3(width / 4, 2.5f, 0f);
        // The opponent's batter and ball are root objects, under neither the canvas nor
        // Parent3DObject, and both start inactive.
        multiplayer.batsman_VP = Make("Batsman_VP", null, false);
        multiplayer.batsman_VP.AddComponent<Animation>();
        multiplayer.bat_VP = Make("Bat_VP", multiplayer.batsman_VP);
        multiplayer.bat_VP.AddComponent<OpponentBat>();
        Box(multiplayer.bat_VP, 0.3f, 1.2f);
        multiplayer.ball_VP = Make("Ball_VP", null, false);
        OpponentBall opponentBall = multiplayer.ball_VP.AddComponent<OpponentBall>();
        opponentBall.trail = Make("Trail_VP", multiplayer.ball_VP, false);
        Box(multiplayer.ball_VP, 0.1f, 0.1f);
        OpponentBallManager opponentBalls = Make<OpponentBallManager>("OpponentBallManager");
        opponentBalls.opponentBall = opponentBall;
        opponentBalls.numberToAnimate = Label("OpponentRunAnimation", multiplayer.opponentGameScreen);
        opponentBalls.runsText = Label("OpponentRuns", multiplayer.opponentGameScreen);

        ScoreManager score = Make<ScoreManager>("ScoreManager");
        DotsManager dots = Make<DotsManager>("DotsManager");

        // The screens, the first one last so that every manager is awake before it.
        LoadingPanel loading = loadingPanel.AddComponent<LoadingPanel>();
        loading.gamePanel = gamePanel;
        loading.parent3DObject = parent3D;

        GameModeSelection modes = modeScreen.AddComponent<GameModeSelection>();
        modes.challengeScreenPanel = challengeScreen;
        modes.missionScreenPanel = missionScreen;
        modes.loadingPanel = loadingPanel;
        modes.betScreenPanel = betScreen;

        ChallengeScreenPanel challenges = challengeScreen.AddComponent<ChallengeScreenPanel>();
        challenges.gameModeSelectionPanel = modeScreen;
        challenges.loadingPanel = loadingPanel;
        MissionScreenPanel missions = missionScreen.AddComponent<MissionScreenPanel>();
        missions.gameModeSelectionPanel = modeScreen;
        missions.loadingPanel = loadingPanel;
        BetMultiplayerScreen bets = betScreen.AddComponent<BetMultiplayerScreen>();
        bets.gameModeSelectionSceen = modeScreen;
        bets.loadingScreen = loadingPanel;
        bets.opponentSelectionPanel = Make("OpponentSelectionPanel", canvas, false);
        bets.getCashScreen = Make("GetCashScreen", betScreen, false);
        bets.unlockProModePanel = Label("UnlockProModePanel", betScreen, "Unlock Pro mode").gameObject;

        // The four result panels share the loading or mission or challenge panel, the game panel
        // and Parent3DObject, which their scripts can switch between.
        GameOverPanel gameOver = Make<GameOverPanel>("GameOverPanel", canvas, false);
        gameOver.loadingPanel = loadingPanel;
        gameOver.gamePanel = gamePanel;
        gameOver.Parent3DObject = parent3D;
        GameOverPanelMultiplayer gameOverMultiplayer = Make<GameOverPanelMultiplayer>("GameOverPanelMultiplayer", canvas, false);
        gameOverMultiplayer.loadingPanel = loadingPanel;
        gameOverMultiplayer.gamePanel = gamePanel;
        gameOverMultiplayer.Parent3DObject = parent3D;
        MissionResultPanel missionResult = Make<MissionResultPanel>("MissionResultPanel", canvas, false);
        missionResult.challengeScreenPanel = missionScreen;
        missionResult.gamePanel = gamePanel;
        missionResult.Parent3DObject = parent3D;
        ChallengesResultPanel challengeResult = Make<ChallengesResultPanel>("ChallengesResultPanel", canvas, false);
        challengeResult.challengeScreenPanel = challengeScreen;
        challengeResult.gamePanel = gamePanel;
        challengeResult.Parent3DObject = parent3D;
        // The field is looked up by the name myGameButton on each panel's own type. Every class in
        // this list must therefore have a public field with exactly that name, or GetField returns
        // null and SetValue throws. Because this runs before FillBlanks, these buttons are kept
        // rather than replaced.
        foreach (MonoBehaviour panel in new MonoBehaviour[] { challenges, missions, gameOver, gameOverMultiplayer, missionResult, challengeResult })
        {
            GameObject button = Make("MyGameButton", panel.gameObject);
            button.AddComponent<Image>();
            button.AddComponent<MyGameAnimation>().punchPosition = true;
            panel.GetType().GetField("myGameButton").SetValue(panel, button);
        }

        dots.gameOverPanel = gameOver.gameObject;
        dots.gameOverPanelMultiplayer = gameOverMultiplayer.gameObject;
        dots.missionResultPanel = missionResult.gameObject;
        dots.challengesResultPanel = challengeResult.gameObject;
        dots.revivePanel = Make("RevivePanel", canvas, false);
        // The price shown is the same constant that DotsManager.ReviveByCash takes from the cash
        // balance.
        Label("ReviveText", dots.revivePanel, "Revive for " + GameManager.CASH_FOR_REVIVE + " cash?");
        dots.rateUsPanel = Make("RateUsPanel", canvas, false);
        Label("RateUsPanelText", dots.rateUsPanel, "Enjoying the game? Rate us");

        GameObject endlessBoard = Make("EndlessScoreboard", gamePanel, false);
        GameObject missionsBoard = Make("MissionsScoreboard", gamePanel, false);
        GameObject challengeBoard = Make("ChallengeScoreboard", gamePanel, false);
        // The three scoreboards start hidden inside the hidden game panel; LoadingPanel gets all
        // three.
        loading.endlessScoreboard = endlessBoard;
        loading.missionsScoreboard = missionsBoard;
        loading.challengeScoreboard = challengeBoard;
        score.Endless_strikesNumberText = Label("EndlessStrikes", endlessBoard);
        score.Endless_runsText = Label("EndlessRuns", endlessBoard);
        score.Endless_oversText = Label("EndlessOvers", endlessBoard);
        score.Missions_strikesNumberText = Label("MissionsStrikes", missionsBoard);
        score.Missions_runsText = Label("MissionsRuns", missionsBoard);
        score.Missions_oversText = Label("MissionsOvers", missionsBoard);
        score.Challenge_strikesNumText = Label("ChallengeStrikes", challengeBoard);
        score.Challenge_scoreText = Label("ChallengeScore", challengeBoard);
        score.Challenge_oversText = Label("ChallengeOvers", challengeBoard);
        score.Challenge_targetText = Label("ChallengeTarget", challengeBoard);
        Label("MissionProgress", missionsBoard).gameObject.AddComponent<MissionProgressText>();
        ChoosePowerUps powerUps = Make<ChoosePowerUps>("PowerUpCounts", gamePanel);

        exitPopUp.AddComponent<ExitPopUpPanel>();
        FortunePanel fortune = Make<FortunePanel>("FortunePanel", canvas);
        fortune.fortuneGO = Make("Fortune", fortune.gameObject);
        fortune.fortuneText = Label("FortuneText", fortune.fortuneGO);
        fortune.cricketFactGO = Make("CricketFact", fortune.gameObject);
        fortune.cricketFactText = Label("CricketFactText", fortune.cricketFactGO);
        fortune.dateMessageGO = Label("DateMessage", fortune.gameObject, "Come back tomorrow for a new fortune").gameObject;

        GameObject adView = Make("AdViewPanel", canvas);
        adView.AddComponent<Image>();
        adView.AddComponent<MyAdViewPanel>();
        Make("AdViewButtons", adView, false);
        Make("CameraFlash", canvas).AddComponent<Image>().gameObject.AddComponent<CameraFlash>();

        // This screen is active, with MainMenu and TeamSelectionManager on one object, so the
        // first scene shows it straight away.
        GameObject teamScreen = Make("TeamSelectionScreen", canvas);
        modes.teamSelectionScreen = teamScreen;
        MainMenu mainMenu = teamScreen.AddComponent<MainMenu>();
        mainMenu.exitPopUpPanel = exitPopUp;
        TeamSelectionManager teams = teamScreen.AddComponent<TeamSelectionManager>();
        teams.teamSelectionScreen = teamScreen;
        teams.gameModeSelectionScreen = modeScreen;
        foreach (TeamSelectionManager.TEAMS team in Enum.GetValues(typeof(TeamSelectionManager.TEAMS)))
            Label(team.ToString(), teamScreen, team.ToString()).gameObject.AddComponent<Team>().team = team;
        Label("MissionText", teamScreen).gameObject.AddComponent<MissionTextOnMainMenu>();
        multiplayer.mainMenu = mainMenu;
        multiplayer.opponentWaitingScreen = Make<OpponentWaitingScreen>("OpponentWaitingScreen", canvas, false);

        // Fills every script field of an engine type that is still empty, including those of the
        // scripts made just above.
        FillBlanks();
        // The SoundManager fields are not set anywhere above. This line relies on FillBlanks
        // having filled them, so it must stay after that call.
        sound.musicMainMenuAudiosSource.loop = sound.musicInGameAudiosSource.loop = true;
    }

    /// <summary>Gives every still-empty public field of an engine type (a GameObject or an engine
    /// component) a blank object named after it, under the script's object.</summary>
    static void FillBlanks()
    {
        // Make creates objects while the loop runs, so the list is copied first, and the new
        // blanks are not scanned in this pass.
        foreach (GameObject go in Engine.Objects.ToArray())
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                // Only public instance fields are scanned; private and static fields are left
                // alone.
                foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type type = field.FieldType;
                    // && binds tighter than ||, so GameObject fields always qualify, while
                    // component types also need a namespace starting with UnityEngine. That
                    // includes UnityEngine.UI types such as Text. Game scripts have no namespace,
                    // so the null check leaves them empty.
                    bool engineType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type.Namespace?.StartsWith("UnityEngine") == true;
                    // A field already assigned by a builder keeps its value, so the wiring done by
                    // hand takes precedence.
                    if (!engineType || field.GetValue(script) != null) continue;
                    // The blank is active, named after the field, and placed under the script's
                    // object, so it shows whenever that object does.
                    GameObject blank = Make(field.Name, go);
                    // A Transform can't be added as a component, so those fields get the blank's
                    // own transform. Any other component type is added to the blank. For example,
                    // an empty Text field gets a child with an empty Text.
                    field.SetValue(script, type == typeof(GameObject) ? blank
                        : typeof(Transform).IsAssignableFrom(type) ? blank.transform
                        : blank.AddComponent(type));
                }
            }
    }
}
