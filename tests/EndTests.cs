/*
 * These tests build small scenes of managers, UI prefabs and a runner, then drive them frame by
 * frame with Host steps and clicks. They check how a run pauses and resumes after a countdown, how
 * a death leads through the resurrection frame to the score menu, and how a relive spends
 * diamonds. The remaining facts call editor commands directly on objects built for them. The
 * fields managers, runner and countdown are filled by EndScene or ReliveRun and read later, so a
 * scene builder must run before StartRun or RunFor. Most run tests end by asserting that Host
 * recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Pause, relive, game over and the editor commands.</summary>
public class EndTests : TestWorld
{
    // ---- the scene a run's end needs: managers, the UI root, a runner standing still ----
    GameObject managers, runner;
    /// <summary>
    /// The sprite handed to MajorUIListener as discountSprite. It starts inactive, and the pause
    /// test reads its spriteName every frame to record the countdown it shows.
    /// </summary>
    UISprite countdown;

    void EndScene()
    {
        // All manager components sit on one object, so each manager can find the others there.
        managers = Make("Managers", typeof(GameManager), typeof(DataManager), typeof(ValidDatas), typeof(GAMEHUNGLISTENER),
            typeof(MenuLoader), typeof(NGUIDelloc), typeof(SHMRangeMent), typeof(AudioManager), typeof(PlayingCameraAdjust),
            typeof(fadeManager), typeof(MissionManager));
        // One clip slot per SoundEffects value, so playing any effect indexes inside the array
        // even though every slot is null.
        managers.GetComponent<AudioManager>().effectClips = new AudioClip[Enum.GetValues(typeof(SoundEffects)).Length];
        GameObject ui = Make("UI Root", typeof(UIPanel), typeof(MajorUIListener));
        // The countdown sprite is a child of the UI root, as MajorUIListener expects, and stays
        // hidden until a countdown shows it.
        countdown = Child(ui, "Discount", typeof(UISprite)).GetComponent<UISprite>();
        countdown.gameObject.SetActive(false);
        ui.GetComponent<MajorUIListener>().discountSprite = countdown;
        // An empty hidePanels array leaves the menu manager no panels to hide, and still gives it
        // a non-null array to walk.
        ui.AddComponent<startGameMenuManager>().hidePanels = new UIPanel[0];
        runner = Make("Runner", typeof(BoxCollider), typeof(PlayerAnimation), typeof(PlayerController), typeof(PlayerControllerHelper),
            typeof(CharacterReliveListener), typeof(CharacterLifeListener), typeof(PlayerPowerUpListener));
        Make("Input", typeof(InputController), typeof(CameraController)).GetComponent<InputController>().enabled = false; // on until the run starts it
        UiPrefab("Mask");
    }

    /// <summary>
    /// Returns the first active object of type T, or null when there is none. Tests use it to check
    /// whether a menu was opened or destroyed.
    /// </summary>
    static T Live<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    /// <summary>Gives each unset widget/button field of a prefab's component a child of its own,
    /// as the inspector links them; buttons carry a sprite and the click fade.</summary>
    static void Wire(GameObject prefab, Component c)
    {
        // GetFields() with no flags returns public fields only, so private links are never wired.
        foreach (var f in c.GetType().GetFields())
        {
            // Fields that are already linked are kept, so Wire can run after a field has been set
            // by hand.
            if (f.GetValue(c) != null) continue;
            // Label and sprite fields get a child named after the field that carries that
            // component. GameObject fields get a button-like child with a sprite and the click
            // fade. Fields of any other type stay null.
            if (f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISprite))
                f.SetValue(c, Child(prefab, f.Name, f.FieldType).GetComponent(f.FieldType));
            else if (f.FieldType == typeof(GameObject))
                f.SetValue(c, Child(prefab, f.Name, typeof(UISprite), typeof(UIFadeManager)));
        }
    }

    // ---- a death opens GameOver, which opens the resurrection frame; Close leads to Score ----
    void DeathMenus()
    {
        UiPrefab("GameOver", typeof(multyTransformConfig), typeof(GAME_OVER_LISTENER));
        GameObject frame = UiPrefab("ResurrectionFrame", typeof(multyTransformConfig), typeof(MonitorBtn));
        // taskMTConfig is set before Wire runs, so Wire skips it.
        frame.GetComponent<MonitorBtn>().taskMTConfig = Child(frame, "Task", typeof(multyTransformConfig)).GetComponent<multyTransformConfig>();
        Wire(frame, frame.GetComponent<MonitorBtn>());
        GameObject score = UiPrefab("Score", typeof(TotalScore), typeof(ScoreNumber), typeof(CurrentGame), typeof(ResultsGame));
        // Every MonoBehaviour on the Score prefab is wired, so TotalScore, ScoreNumber,
        // CurrentGame and ResultsGame each get the labels and sprites the score tests read.
        foreach (Component c in score.GetComponents<MonoBehaviour>()) Wire(score, c);
        UiPrefab("BattleProp");
        GameTime_Listener gtl = managers.AddComponent<GameTime_Listener>();
        // Empty time and speed-up sections give the run no timed changes of pace.
        gtl.tSections = new TimeSection[0];
        gtl.suSections = new SpeedUpSection[0];
        // Two death-screen textures. The tests expect a short run to show "over_short" and a run
        // past 61 seconds to show "over_long".
        gtl.gotInfos = new[] { new gameOverTexInfo { levelLastTime = 0, gameOverBundleName = "over_short" }, new gameOverTexInfo { levelLastTime = 1, gameOverBundleName = "over_long" } };
        // An empty settings array gives the achievements nothing to award when the run ends.
        managers.AddComponent<RUNNNERACHIEVEMENTS>().raSetments = new runnerAchiveSetment[0];
        managers.AddComponent<foreverDataSaver>();
    }

    /// <summary>The run as far as the end needs it: active, the runner carried forward metres and coins picked up.</summary>
    void RunFor(float metres, int coins)
    {
        // The run is started before the runner moves, so the distance walked is counted for this
        // run.
        StartRun();
        // Ten equal frames of movement. RunFor(42, 7) moves the runner 4.2 per frame, and the
        // score test then expects a distance of "42".
        for (int i = 0; i < 10; i++) { runner.transform.position += runner.transform.forward * (metres / 10f); Host.Step(); }
        // Each call adds one coin, so seven calls give the "7" the coin label is checked for.
        for (int i = 0; i < coins; i++) GameManager.instance.coinCollected(1);
    }

    static void StartRun()
    {
        // Two frames before startGame give the freshly built components a chance to run first. Two
        // frames after let the started run take effect before the caller acts.
        Host.Step(2);
        GameManager.instance.startGame(false);
        Host.Step(2);
    }

    // ---- pause, countdown, resume ----
    GameObject PauseHud()
    {
        GameObject hud = Make("BattleHud");
        var pbl = hud.AddComponent<PauseButton_Listener>();
        // The pause button is returned to the test, which clicks it.
        pbl.pauseButton = Child(hud, "Pause");
        pbl.mtConfigLeft = Child(hud, "Left", typeof(multyTransformConfig)).GetComponent<multyTransformConfig>();
        pbl.mtConfigRight = Child(hud, "Right", typeof(multyTransformConfig)).GetComponent<multyTransformConfig>();
        GameObject cont = UiPrefab("ContinueGame", typeof(multyTransformConfig), typeof(GameContinue_PanelListener));
        // The continue button needs a sprite because the test clicks it.
        cont.GetComponent<GameContinue_PanelListener>().continueButton = Child(cont, "Continue", typeof(UISprite));
        return pbl.pauseButton;
    }

    [Fact]
    public void PauseOpensContinueAndResumesAfterCountdown()
    {
        EndScene();
        GameObject pause = PauseHud();
        StartRun();
        var pch = PlayerControllerHelper.instance;

        // Pausing opens the ContinueGame panel, whose instance is checked once two frames have
        // passed.
        Host.Click(pause);
        Host.Step(2);
        var panel = GameContinue_PanelListener.instance;
        Assert.NotNull(panel);
        Host.Click(pause);                     // pressed again while paused: ignored
        Host.Step(2);
        // A second press while paused must not open a second panel.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameContinue_PanelListener>());
        Assert.False(pch.enabled);
        Assert.False(ValidDatas.instance.IsGamePlaying);

        // Holds each distinct sprite the countdown shows, in the order they appear.
        var shown = new List<string>();
        Host.Click(panel.continueButton);
        // The condition reads as (i < 300 and still counting) or i < 5. It always steps at least
        // five frames, so a countdown that has not started yet is not missed, and at most 300
        // frames while counting.
        for (int i = 0; i < 300 && GAMEHUNGLISTENER.instance.isDiscounting || i < 5; i++)
        {
            Host.Step();
            // A name is added only when it differs from the last one recorded, so a digit shown
            // for many frames counts once.
            if (countdown.gameObject.activeSelf && (shown.Count == 0 || shown[shown.Count - 1] != countdown.spriteName)) shown.Add(countdown.spriteName);
            // For the first 40 frames after Continue, the runner's controls must stay off.
            if (i < 40) Assert.False(pch.enabled);
        }
        // The countdown must show 3, 2, 1 and 0 in that order, with nothing else in between.
        Assert.Equal(new[] { "3", "2", "1", "0" }, shown);
        Host.Step(2);
        Assert.True(pch.enabled);
        Assert.True(ValidDatas.instance.IsGamePlaying);
        // After resuming, no menu may be left open.
        Assert.False(startGameMenuManager.instance.hasMenu);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>The battle frame panel: a jump panel (Menu, Start) and the quit confirmation (Yes, No).</summary>
    BattleFrameJump BattleFrame()
    {
        GameObject root = Make("BattleFrame");
        BattleFrameJump jump = root.AddComponent<BattleFrameJump>();
        jump.JumpPanel = Child(root, "Jump");
        jump.MenuBtn = Child(jump.JumpPanel, "Menu");
        jump.StartBtn = Child(jump.JumpPanel, "Start");
        // The quit panel carries BattleFrameQuit, which needs links to both panels so it can swap
        // back to the jump panel.
        jump.QuitPanel = Child(root, "Quit", typeof(BattleFrameQuit));
        BattleFrameQuit quit = jump.QuitPanel.GetComponent<BattleFrameQuit>();
        quit.YesBtn = Child(jump.QuitPanel, "Yes");
        quit.NoBtn = Child(jump.QuitPanel, "No");
        quit.QuitPanel = jump.QuitPanel;
        quit.JumpPanel = jump.JumpPanel;
        // The quit panel starts hidden, and pressing Menu shows it.
        jump.QuitPanel.SetActive(false);
        return jump;
    }

    [Fact]
    public void BattleFrameMenuQuitsTheRunToTheGameMenu()
    {
        EndScene();
        UiPrefab("TackPanel");
        UiPrefab("GameMenu");
        StartRun();
        BattleFrameJump frame = BattleFrame();
        Host.Step(2);
        // With the battle frame shown during a run, the "Tack" pref is expected to read 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Tack"));

        // Menu sets "Tack" to 0 and swaps the jump panel for the quit confirmation. The run stays
        // active.
        Host.Click(frame.MenuBtn);
        Host.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("Tack"));
        Assert.True(frame.QuitPanel.activeSelf);
        Assert.False(frame.JumpPanel.activeSelf);
        BattleFrameQuit quit = frame.QuitPanel.GetComponent<BattleFrameQuit>();
        Host.Click(quit.NoBtn);               // cancel: back to the jump panel, the tack panel opens
        Host.Step();
        Assert.True(frame.JumpPanel.activeSelf);
        // The tack panel is looked up by the name its clone gets when it is built.
        Assert.NotNull(GameObject.Find("640_1136TackPanel(Clone)"));
        Assert.True(GameManager.instance.isGameActive());

        Host.Click(frame.MenuBtn);
        Host.Step();
        // Yes ends the run and opens the game menu.
        Host.Click(quit.YesBtn);
        Host.Step(2);
        Assert.False(GameManager.instance.isGameActive());
        Assert.True(startGameMenuManager.instance.hasMenu);
        Assert.NotNull(GameObject.Find("640_1136GameMenu(Clone)"));
        // A destroyed Unity object compares equal to null, so !frame holds once the battle frame
        // is gone.
        Assert.True(!frame);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BattleFrameStartRunsTheCountdownAndResumes()
    {
        EndScene();
        StartRun();
        BattleFrameJump frame = BattleFrame();
        Host.Step(2);
        // Start acts within the click itself: before any frame is stepped, the run is held and the
        // countdown is already running.
        Host.Click(frame.StartBtn);
        Assert.Equal(0, PlayerPrefs.GetInt("Tack"));
        Assert.False(frame.JumpPanel.activeSelf);
        Assert.False(PlayerControllerHelper.instance.enabled);
        Assert.True(GAMEHUNGLISTENER.instance.isDiscounting);
        // 4.5 seconds covers the whole countdown, after which the controls are back on.
        Host.StepSeconds(4.5f);
        Assert.False(GAMEHUNGLISTENER.instance.isDiscounting);
        Assert.True(PlayerControllerHelper.instance.enabled);
        Assert.Empty(Host.exceptions);
    }

    // ---- game over ----
    [Fact]
    public void DeathClosedWithoutReliveShowsAndSavesTheResults()
    {
        EndScene();
        DeathMenus();
        RunFor(42f, 7);
        // A pit death that calls for the death menus.
        GameManager.instance.gameOver(GameOverType.Pit, true);
        // Before GameOver and its resurrection frame appear, the death has to wait, as the next
        // test shows at 0.5 seconds.
        Host.StepSeconds(1.5f);
        MonitorBtn frame = MonitorBtn.instance;
        Assert.NotNull(frame);
        // The label shows the relive price. It is 1 on a first death, 2 on a second, and 4 when
        // ResurrectionNumber is 3, as the relive tests expect.
        Assert.Equal("1", frame.paramLabel.text);
        Host.Click(frame.Close);
        Host.Step(5);

        ScoreNumber sn = Live<ScoreNumber>();
        Assert.NotNull(sn);
        // The run of 42 metres and 7 coins is expected to score 112. That score becomes the new
        // high score and is saved with the coin total.
        Assert.Equal("112", sn.scoreLabel.text);
        Assert.Equal("42", sn.distanceLabel.text);
        Assert.Equal("7", sn.coinLabel.text);
        Assert.Equal(112, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(7, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("112", Live<ResultsGame>().maxScoreLabel.text);
        // The play-count label reads 1 for this first booked run.
        Assert.Equal("1", Live<ResultsGame>().gameTotalTimeLabel.text);
        CurrentGame digits = Live<CurrentGame>();
        // Digits are stored lowest first: 112 puts "2" in Fraction_1, "1" in Fraction_2 and "1" in
        // Fraction_3. Fraction_4 is hidden because there is no fourth digit.
        Assert.Equal(new[] { "2", "1", "1" }, new[] { digits.Fraction_1.spriteName, digits.Fraction_2.spriteName, digits.Fraction_3.spriteName });
        Assert.False(digits.Fraction_4.gameObject.activeSelf);
        Assert.Equal("over_short", Live<TotalScore>().GameOverTexture.spriteName);
        // Closing the frame must destroy both GameOver and the resurrection frame.
        Assert.Null(Live<GAME_OVER_LISTENER>());
        Assert.Null(Live<MonitorBtn>());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LowerScoreKeepsTheRecordsAndTheRunIsBookedOnce()
    {
        // Records are seeded before the scene is built, so the managers read them as they start.
        PlayerPrefs.SetInt("HighScore", 500);
        PlayerPrefs.SetInt("PlayCount", 3);
        PlayerPrefs.SetInt("TotalDistance", 1000);
        EndScene();
        DeathMenus();
        RunFor(42f, 7);
        // 61 seconds of play makes the run long enough for "over_long" and pushes GameTime past
        // 61.
        Host.StepSeconds(61f);
        GameManager.instance.gameOver(GameOverType.Pit, true);
        GameManager.instance.gameOver(GameOverType.Pit, true);   // a second fall while dying
        Host.StepSeconds(0.5f);
        Assert.Null(Live<GAME_OVER_LISTENER>());                 // the death waits its second
        Host.StepSeconds(1f);
        // Only one GameOver opens, even though gameOver was called twice.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GAME_OVER_LISTENER>());
        Host.Click(MonitorBtn.instance.Close);
        Host.Step(3);
        ResultsGame r = Live<ResultsGame>();
        // The score of 112 is below the stored 500, so the record stays 500. PlayCount goes from 3
        // to 4, and the distance total goes from 1000 to 1000 + 42 = 1042.
        Assert.Equal("500", r.maxScoreLabel.text);
        Assert.Equal("4", r.gameTotalTimeLabel.text);
        Assert.Equal("1042", r.totalDistanceLabel.text);
        Assert.Equal("over_long", Live<TotalScore>().GameOverTexture.spriteName);
        Assert.True(PlayerPrefs.GetFloat("GameTime") >= 61f);

        // Back from the share screen (ShareUIListener.cancelClick) the score menu opens again.
        startGameMenuManager.instance.linkMenu = "Score";
        startGameMenuManager.instance.transitionInAll(1f);
        Host.Step(3);
        // Opening the score menu a second time must not book the run again, so PlayCount stays 4
        // and the high score is unchanged.
        Assert.Equal(4, PlayerPrefs.GetInt("PlayCount"));
        Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
        Assert.Empty(Host.exceptions);
    }

    // ---- relive ----
    /// <summary>A run (RunScene) with the end menus, the countdown, the in-run HUD with its blood splash,
    /// a life on the runner and an obstacle at z that takes it all.</summary>
    RunScene ReliveRun(params float[] obstacleZ)
    {
        RunScene s = RunScene.Build();
        // The scene's managers and runner go into the shared fields, which the relive tests read.
        managers = s.managers;
        runner = s.runner;
        foreach (Type t in new[] { typeof(SHMRangeMent), typeof(fadeManager) }) managers.AddComponent(t);
        runner.AddComponent<CharacterLifeListener>();
        // The relive scene uses its own MajorUI prefab in place of EndScene's UI root. It holds
        // the same menu manager and a hidden countdown sprite.
        GameObject major = UiPrefab("MajorUI", typeof(UIPanel), typeof(MajorUIListener), typeof(startGameMenuManager));
        major.GetComponent<startGameMenuManager>().hidePanels = new UIPanel[0];
        major.GetComponent<MajorUIListener>().discountSprite = Child(major, "Discount", typeof(UISprite)).GetComponent<UISprite>();
        major.GetComponent<MajorUIListener>().discountSprite.gameObject.SetActive(false);
        UiPrefab("Mask");
        DeathMenus();
        GameObject hud = UiPrefab("BattleProp", typeof(InSceneItemTimeList), typeof(BattlePropFrameNum));
        // Empty item and frame lists give the HUD nothing to track. Wire then gives
        // BattlePropFrameNum its labels and sprites.
        hud.GetComponent<InSceneItemTimeList>().iitListeners = new Inscene_Item_TimeListener[0];
        hud.GetComponent<BattlePropFrameNum>().mtConfigs = new multyTransformConfig[0];
        Wire(hud, hud.GetComponent<BattlePropFrameNum>());
        // The blood splash needs a UI camera and a sprite to draw on the HUD.
        BloodListener blood = Child(hud, "Blood", typeof(UIPanel), typeof(BloodListener)).GetComponent<BloodListener>();
        blood.uiCam = Child(hud, "Camera", typeof(Camera)).GetComponent<Camera>();
        blood.bloodSprite = Child(blood.gameObject, "Splash", typeof(UISprite), typeof(multyTransformConfig)).GetComponent<UISprite>();
        foreach (float z in obstacleZ)
        {
            // Each wall spans 6 wide and 3 high across the road at the given z.
            GameObject wall = Box("Obstacle", "Default", new Vector3(0f, 1f, z), new Vector3(6f, 3f, 0.4f));
            wall.collider.isTrigger = true;
            // A trigger needs a rigidbody on one of its two colliders to report contacts. A
            // kinematic body lets the wall report the runner without being moved by physics.
            wall.AddComponent<Rigidbody>().isKinematic = true;
            wall.AddComponent<hurtListener>();
        }
        return s;
    }

    static void StepUntil(Func<bool> done, float seconds = 10f)
    {
        // done() is checked before every frame, so nothing is stepped when it already holds. The
        // frame count is seconds divided by Host.frameTime, so the time limit holds whatever the
        // frame length is.
        for (int i = 0; i < seconds / Host.frameTime && !done(); i++) Host.Step();
    }

    [Fact]
    public void ReliveSpendsDoublingDiamondsAndTheRunnerRunsOn()
    {
        // Five diamonds pay for the first relive (1) and the second (2), leaving 2.
        PlayerPrefs.SetInt("TotalDiamond", 5);
        ReliveRun(25f, 55f).runner.transform.position = new Vector3(0f, 0f, 6f);   // the dragon starts on the road behind
        // A relive-prop button, clicked later without any prop collected.
        GameObject propButton = Make("ReliveProp", typeof(resurrectionPropListener), typeof(RELIVEBUTTONLISTENER));

        // A Unity object converts to false while it is null, so this waits until the resurrection
        // frame exists.
        StepUntil(() => MonitorBtn.instance);
        Assert.Equal("1", MonitorBtn.instance.paramLabel.text);
        Assert.False(GameManager.instance.isGameActive());
        float deathZ = runner.transform.position.z;
        Host.Click(MonitorBtn.instance.Use);
        // Paying for a relive takes the price of 1 diamond (5 to 4) and doubles the next price, so
        // ResurrectionNumber becomes 2.
        Assert.Equal(4, PlayerPrefs.GetInt("TotalDiamond"));
        Assert.Equal(2, PlayerPrefs.GetInt("ResurrectionNumber"));
        Host.StepSeconds(3f);
        Assert.Equal(deathZ, runner.transform.position.z, 1);   // held through the 3-2-1
        Host.StepSeconds(3f);
        Assert.True(GameManager.instance.isGameActive());
        // Six seconds after the relive, the runner is running again and has moved more than 5
        // units past where it died.
        Assert.True(runner.transform.position.z > deathZ + 5f);
        // The relive restores the life to 10 and counts one relive.
        Assert.Equal(10, CharacterLifeListener.instance.Life);
        Assert.Equal(1, DataManager.instance.ReliveTime);

        // The second death costs double; the relive-prop button without a prop collected does nothing.
        StepUntil(() => MonitorBtn.instance);
        Assert.Equal("2", MonitorBtn.instance.paramLabel.text);
        // The prop button must not revive the runner, so the run is still inactive two seconds
        // later.
        Host.Click(propButton);
        Host.StepSeconds(2f);
        Assert.False(GameManager.instance.isGameActive());
        deathZ = runner.transform.position.z;
        Host.Click(MonitorBtn.instance.Use);
        Host.StepSeconds(6f);
        // The second relive costs 2, taking the diamonds from 4 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("TotalDiamond"));
        Assert.True(runner.transform.position.z > deathZ + 5f);
        Assert.Null(Live<GAME_OVER_LISTENER>());
        // The dragon hears each relive once, however often it was put back behind the runner.
        var heard = (Delegate)typeof(CharacterReliveListener).GetField("rEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CharacterReliveListener.instance);
        Assert.Single(heard.GetInvocationList(), d => d.Method.Name == "OnDragonRelive");
        Assert.Empty(Host.exceptions);
    }

    // Died just past a seam, the runner is walked back the turn-back distance onto the piece
    // before it, to where that piece's track really is.
    [Fact]
    public void ReliveWalksTheRunnerBackOverASeamByTheTurnBackDistance()
    {
        PlayerPrefs.SetInt("TotalDiamond", 5);
        RunScene s = ReliveRun(64.5f);   // the start piece ends at 58.5
        s.managers.GetComponent<ValidDatas>().platRemoveDelay = 1f;   // the start is marked the piece before by the relive
        // A trigger with RelivePointGetter at z 30 on the start piece marks where a relive on that
        // piece may stand.
        GameObject mark = RunScene.Kid(s.start.gameObject, "ReliveMark", new Vector3(0f, 1f, 30f), Quaternion.identity);
        mark.AddComponent<BoxCollider>().isTrigger = true;
        mark.AddComponent<RelivePointGetter>();
        StepUntil(() => MonitorBtn.instance);
        float deathZ = runner.transform.position.z;
        Host.Click(MonitorBtn.instance.Use);
        Host.StepSeconds(1f);
        // The runner must end up the turn-back distance behind its death point, allowing 0.1 less
        // or 0.7 more.
        Assert.InRange(deathZ - runner.transform.position.z, ValidDatas.instance.turnBackDistance - 0.1f, ValidDatas.instance.turnBackDistance + 0.7f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ReliveShortOfDiamondsIsRefusedAndCloseResetsTheCost()
    {
        // With three diamonds and ResurrectionNumber 3, the price of 4 cannot be paid.
        PlayerPrefs.SetInt("TotalDiamond", 3);
        PlayerPrefs.SetInt("ResurrectionNumber", 3);
        EndScene();
        DeathMenus();
        RunFor(10f, 0);
        // Unlike the other deaths, this one passes false to gameOver.
        GameManager.instance.gameOver(GameOverType.Pit, false);
        Host.StepSeconds(0.5f);
        MonitorBtn frame = MonitorBtn.instance;
        // The frame shows a price of 4.
        Assert.Equal("4", frame.paramLabel.text);
        Host.Click(frame.Use);
        Host.StepSeconds(1f);
        // The refused relive leaves the frame open and spends nothing. The price stays where it
        // was, and restartCalled is set.
        Assert.True(frame);
        Assert.Equal(3, DataManager.instance.getTotalDiamond());
        Assert.Equal(3, PlayerPrefs.GetInt("ResurrectionNumber"));
        Assert.True(GameManager.instance.restartCalled);
        UnityEngine.Object.DestroyImmediate(frame.Close.GetComponent<UIFadeManager>()); // a Close drawn without the click fade
        // Closing without the click fade must still open the score menu and reset
        // ResurrectionNumber to 1.
        Host.Click(frame.Close);
        Host.Step(3);
        Assert.Equal(1, PlayerPrefs.GetInt("ResurrectionNumber"));
        Assert.NotNull(Live<TotalScore>());
        Assert.Empty(Host.exceptions);
    }

    // ---- editor commands, run on objects built for them as the editor would call them ----
    /// <summary>A straight piece along +z: entrance at 0, walk points every step (up = heading, forward = ground normal), exit at the end.</summary>
    static T Piece<T>(string name, int points, float step = 1.5f) where T : PlatformLink
    {
        GameObject go = new GameObject(name);
        T link = go.AddComponent<T>();
        link.pointStep = step;
        // The entrance is made before the walk points and is left at the origin.
        link.entrance = Child(go, "entrance").transform;
        for (int i = 0; i < points; i++)
        {
            // Walk point i sits at z = i * step. The rotation LookRotation(up, forward) turns a
            // point's forward to +y and its up to +z.
            Transform p = Child(go, "walkGuidar" + i).transform;
            p.position = new Vector3(0f, 0f, i * step);
            p.rotation = Quaternion.LookRotation(Vector3.up, Vector3.forward);
            link.walkGuidarPoints.Add(p);
        }
        Transform exit = Child(go, "exit").transform;
        // The exit sits on the last walk point, at z = (points - 1) * step. Five points of step
        // 1.5 put it at z 6.
        exit.position = new Vector3(0f, 0f, (points - 1) * step);
        // The exit is turned half a turn about z.
        exit.rotation = Quaternion.Euler(0f, 0f, 180f);
        link.exits = new[] { exit };
        return link;
    }

    static GameObject Box(string name, string layer, Vector3 center, Vector3 size)
    {
        GameObject go = new GameObject(name);
        // The layer is looked up by name, so the layer must exist in the project.
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = center;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    [Fact]
    public void RepeatLinkPutsACopyAtTheExit()
    {
        SimpleLink bridge = Piece<SimpleLink>("Bridge", 5);
        // RepeatLink places a clone so that its start meets this piece's exit at z 6. Its first
        // walk point moves with it.
        bridge.RepeatLink();
        SimpleLink copy = Array.Find(UnityEngine.Object.FindObjectsOfType<SimpleLink>(), l => l != bridge);
        Assert.Equal("Bridge(Clone)", copy.name);
        Assert.Equal(new Vector3(0f, 0f, 6f), copy.transform.position);
        Assert.Equal(new Vector3(0f, 0f, 6f), copy.walkGuidarPoints[0].position);
    }

    [Fact]
    public void VisibleCoinPutLaysSamplersAlongThePath()
    {
        // Edit mode, as the editor runs these commands outside play.
        Host.editMode = true;
        PlatformLink road = Piece<PlatformLink>("Road", 10);
        VisibleCoinPut put = Add<VisibleCoinPut>("CoinPut");
        put.ExecuteInit();                     // refused: no piece, no sampler
        put.Update();
        // The coin piece and the sampler prefab are linked before the command is retried.
        put.coinLink = road;
        put.sampler = Host.NewPrefab("Coin");
        put.fromIndex = 2;
        put.putCount = 3;
        put.ExecuteInit();
        put.Update();                          // the editor redraws: the sampler shows at point 2
        put.put_OK();
        var coins = new List<string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.name == "Coin(Clone)") coins.Add(t.parent.name + " " + t.position);
        // Three coins are placed under Road, starting at walk point 2 (z 3.0) and 0.5 apart, each
        // lifted to y 1.
        Assert.Equal(new[] { "Road (0.0, 1.0, 3.0)", "Road (0.0, 1.0, 3.5)", "Road (0.0, 1.0, 4.0)" }, coins);
    }

    [Fact]
    public void PathIsRecordedOverTheSurfaceTakenIntoAPieceAndDeleted()
    {
        // A ramp on the SpeedUp layer whose top is at y 0.5, spanning z 0 to 3.
        Box("Ramp", "SpeedUp", new Vector3(0f, 0f, 1.5f), new Vector3(2f, 1f, 3f));
        GameObject main = new GameObject("Main");
        platformPathListener path = main.AddComponent<platformPathListener>();
        path.pathDictionary = "start";
        path.sourcePoint = Child(main, "Source").transform;
        // The source starts on the ramp top, facing up and heading along +z.
        path.sourcePoint.position = new Vector3(0f, 0.5f, 0.1f);
        path.sourcePoint.rotation = Quaternion.LookRotation(Vector3.up, Vector3.forward);
        path.recordPath();
        // The recording makes ten points. The last lies at z 2.8, still on the ramp top at y 0.5.
        Assert.Equal(10, path.walkPointList.Count);
        Assert.Equal(0.5f, path.walkPointList[9].transform.position.y, 3);
        Assert.Equal(2.8f, path.walkPointList[9].transform.position.z, 3);
        // Recording leaves the source point where it was.
        Assert.Equal(new Vector3(0f, 0.5f, 0.1f), path.sourcePoint.position);

        PlatformLink wall = Piece<PlatformLink>("Wall", 2);
        flyOver_RoutineSpell spell = wall.gameObject.AddComponent<flyOver_RoutineSpell>();
        spell.mainThreadObject = main;
        spell.mainThreadKey = "start";
        // insertStartPoints copies the recorded path stored under "start" on main into the wall's
        // walk points, sharing the same transforms.
        spell.insertStartPoints();
        Assert.Equal(10, wall.walkGuidarPoints.Count);
        Assert.Same(path.walkPointList[0].transform, wall.walkGuidarPoints[0]);
        // clearStartPoints only empties the wall's list.
        spell.clearStartPoints();
        Assert.Empty(wall.walkGuidarPoints);
        GameObject first = path.walkPointList[0];
        Assert.True(first);                    // recorded points are only unlinked
        // deletePath destroys the recorded point objects and empties the path list.
        path.deletePath();
        Assert.Empty(path.walkPointList);
        Assert.True(!first);
    }

    [Fact]
    public void PrefabRefferResetsPlacedCopiesFromTheirPrefab()
    {
        GameObject rock = Host.NewPrefab("Rock");
        rock.transform.localScale = new Vector3(2f, 2f, 2f);
        Child(rock, "Spike").transform.localPosition = new Vector3(0f, 1f, 0f);
        // The prefab is registered under "Trap/Rock", where prefabReffer looks it up by the placed
        // object's name.
        Host.RegisterResource("Trap/Rock", rock);
        GameObject holder = Make("Obstacles", typeof(prefabReffer));
        // A placed copy carries the prefab name before "_Index". Its children are reset from the
        // prefab's children of the same name.
        GameObject placed = Child(holder, "Rock_Index3");
        Transform spike = Child(placed, "Spike").transform;
        Transform tree = Child(holder, "Tree_Index1").transform;   // no prefab: left as it is
        // After UpdateObstacle, the Rock copy takes the prefab's scale of 2 and its spike's
        // offset, and no extra Rock clone is left in the scene.
        holder.GetComponent<prefabReffer>().UpdateObstacle();
        Assert.Equal(new Vector3(2f, 2f, 2f), placed.transform.localScale);
        Assert.Equal(new Vector3(0f, 1f, 0f), spike.localPosition);
        Assert.Equal(Vector3.one, tree.localScale);
        Assert.Null(GameObject.Find("Rock(Clone)"));
    }

    [Fact]
    public void ColliderToolsSyncBoxesShutShadowsAndDropMeshColliders()
    {
        GameObject level = Make("Level");
        // The target collider is nested two levels under the level root, so the sync must search
        // below direct children.
        BoxCollider crate = Child(Child(level, "Group"), "Crate", typeof(BoxCollider)).GetComponent<BoxCollider>();
        MeshRenderer lamp = Child(level, "Lamp", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        GameObject model = Make("Crate", typeof(BoxCollider), typeof(BoxColliderFix));
        ((BoxCollider)model.collider).size = new Vector3(1f, 2f, 3f);
        ((BoxCollider)model.collider).center = new Vector3(0f, 1f, 0f);
        BoxColliderFix fix = model.GetComponent<BoxColliderFix>();
        fix.refferenceRoot = level.transform;
        // AsynBox copies the model box's size and centre onto same-named boxes under
        // refferenceRoot. ShutShadow turns off casting and receiving shadows on the renderers
        // there.
        fix.AsynBox();
        fix.ShutShadow();
        Assert.Equal(new Vector3(1f, 2f, 3f), crate.size);
        Assert.Equal(new Vector3(0f, 1f, 0f), crate.center);
        Assert.False(lamp.castShadows || lamp.receiveShadows);

        GameObject spellObject = new GameObject("Spell");
        // The spell object is inactive, so its own Awake and Start do not run.
        spellObject.SetActive(false);
        flyOver_RoutineSpell spell = spellObject.AddComponent<flyOver_RoutineSpell>();
        GameObject connect = Make("Connect", typeof(platformPathListener));
        Child(connect, "JBOX", typeof(MeshCollider));
        spell.connectListeners = new[] { connect.GetComponent<platformPathListener>() };
        BoxSimplify simplify = Add<BoxSimplify>("Simplify");
        simplify.forSpell = spell;
        Host.editMode = true;                  // the editor outside play mode
        // The optimisation works through the spell's connect listeners. The frame stepped after it
        // lets the removal take effect, leaving JBOX without its mesh collider.
        simplify.collisionOptimization();
        Host.Step();
        Assert.True(!connect.transform.Find("JBOX").collider);
    }

    [Fact]
    public void CablePointsAreMovedOntoTheRope()
    {
        // A rope on the Rope layer, 0.2 thick and centred at y 5, so its underside is at y 4.9 and
        // it spans z 0 to 4.
        Box("Rope", "Rope", new Vector3(0f, 5f, 2f), new Vector3(1f, 0.2f, 4f));
        GameObject cable = new GameObject("Cable");
        cable.SetActive(false);
        CablePlatformListener listener = cable.AddComponent<CablePlatformListener>();
        CablePointFix fix = cable.AddComponent<CablePointFix>();
        for (int i = 0; i < 4; i++) listener.ItemPointList.Add(Child(cable, "ItemPoint" + i).transform);
        // The item points sit at z 0, 1.5, 3 and 4.5, all at y 0.
        for (int i = 0; i < 4; i++) listener.ItemPointList[i].position = new Vector3(0f, 0f, i * 1.5f);
        fix.startIndex = 1;
        fix.detailPointsPosition();
        // Points 1 and 2 are moved up to the rope's underside at 4.9. Point 0 and point 3 keep y
        // 0.
        Assert.Equal(new[] { 0f, 4.9f, 4.9f, 0f }, listener.ItemPointList.ConvertAll(t => (float)Math.Round(t.position.y, 3)));
        // The helper object used while fixing the points must not be left in the scene.
        Assert.Null(GameObject.Find("FetchPoint"));
    }

    [Fact]
    public void LogBaiduTimeLogsTheNetworkTime()
    {
        TimeServer.Start();
        // The time server reports two days ahead of real time, so the logged value cannot simply
        // be the local clock.
        TimeServer.offset = TimeSpan.FromDays(2);
        var log = new System.IO.StringWriter();
        System.IO.TextWriter stdout = Console.Out;
        // Console output is captured so the logged time can be parsed. The finally block restores
        // it even when Log throws.
        Console.SetOut(log);
        Host.verbose = true;
        try { Add<BaiduTimeGetter>("Time").Log(); }
        finally { Console.SetOut(stdout); Host.verbose = false; }
        DateTime logged = DateTime.Parse(log.ToString().Trim());
        // The logged time must lie within a minute of the current time plus two days.
        Assert.InRange((logged - DateTime.UtcNow.AddDays(2)).TotalMinutes, -1, 1);
    }

    [Fact]
    public void PanelPointsAreCreatedBoundAndPreviewed()
    {
        multyTransformConfig board = Add<multyTransformConfig>("Board");
        board.CreateTargetPoint();             // refused: no start point yet
        Assert.Null(GameObject.Find("TargetPointBoard"));
        // The board is at the origin when its start point is made.
        board.CreateStartPoint();
        board.transform.position = new Vector3(0f, 5f, 0f);
        // CreateTargetPoint records the board's position at (0, 5, 0) and returns the board to its
        // start point.
        board.CreateTargetPoint();
        Assert.Equal(Vector3.zero, board.transform.position);
        board.Bind();
        // Bind places the points under the "640_1136Points" object.
        Assert.Equal("640_1136Points", GameObject.Find("TargetPointBoard").transform.parent.name);
        // Previewing the target state moves the board back to the recorded (0, 5, 0).
        board.viewAsTargetStateMent();
        Assert.Equal(new Vector3(0f, 5f, 0f), board.transform.position);
    }

    [Fact]
    public void DrawCallHelperRanksPropsByTrackDistanceAndPreviewShowsThem()
    {
        PlatformLink road = Piece<PlatformLink>("Road", 10);
        // The road carries DNStart as well as the link, as the helper's ranking needs.
        road.gameObject.AddComponent<DNStart>();
        GameObject props = Child(road.gameObject, "Props", typeof(Draw_CallHelper));
        foreach (float z in new[] { 12f, 1.5f, 6f }) Child(props, "Prop" + z).transform.position = new Vector3(1f, 0f, z);
        Draw_CallHelper helper = props.GetComponent<Draw_CallHelper>();
        // The props are ranked by distance along the track: z 12, 1.5 and 6 come out as 1.5, 6,
        // 12. Each ranked prop is hidden.
        helper.insertChildrenTransformList();
        Assert.Equal(new[] { "Prop1.5", "Prop6", "Prop12" }, helper.childrenGameObjectList.ConvertAll(g => g.name));
        Assert.All(helper.childrenGameObjectList, g => Assert.False(g.activeSelf));
        // The ranked props are copied first, because PreView empties the helper's list.
        List<GameObject> ranked = new List<GameObject>(helper.childrenGameObjectList);
        helper.PreView();
        Assert.Empty(helper.childrenGameObjectList);
        Assert.All(ranked, g => Assert.True(g.activeSelf));
    }

    [Fact]
    public void CharacterPreviewLeavesTheEditorCameraWhereItShowedWhenTheSceneryGoes()
    {
        Host.editMode = true;
        Camera cam = Make("Main Camera", typeof(Camera)).GetComponent<Camera>();
        cam.tag = "MainCamera";
        // Built runs the setup on the component before its Start, so Start finds these links.
        CharacterSelectionSceneryListener scenery = Built<CharacterSelectionSceneryListener>("Scenery", c =>
        {
            c.cameraTransform = Make("CameraPoint").transform; c.playerTransform = Make("PlayerPoint").transform;
            c.cameraTransform.position = new Vector3(0f, 1f, -4f);
            c.defaultPreviewPlayer = Host.NewPrefab("Hero"); c.fieldOfView = 40f;
        });
        Host.Step();                           // Start copies the scene's points into the fields
        scenery.PreviewCharacter();
        Host.Step();                           // the preview shows through the main camera
        // Removing the scenery must leave the camera at the preview's position and field of view.
        UnityEngine.Object.DestroyImmediate(scenery.gameObject);
        Assert.Equal(new Vector3(0f, 1f, -4f), cam.transform.position);
        Assert.Equal(40f, cam.fieldOfView);    // not the origin and a zero view of a camera state never saved
    }
}
