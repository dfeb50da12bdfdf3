/*
 * Drives the game's progress systems through a simulated engine host and checks what they store
 * and show. These systems are the week gift on the menu, the daily task sets and task board,
 * distance, coin and score achievements, the save file, and the analytics calls. Each test builds
 * its scene from the helpers here, steps the host by frames or seconds, and then reads
 * PlayerPrefs, static instances and found objects. Restart resets the host and the statics, while
 * PlayerPrefs and the save file carry over. It also sets the network clock offset from the test's
 * start, so Restart(25) after Restart(12) is 13 hours later, not 37.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The daily login award, daily tasks, achievements, saved data and analytics.</summary>
public class ProgressTests : TestWorld
{
    public ProgressTests()
    {
        // Every test starts its own clock, and the hours later given to Restart are measured from
        // this start.
        TimeServer.Start();
    }

    /// <summary>A restart of the game: the engine resets (PlayerPrefs re-read from its file), the network clock is moved.</summary>
    static void Restart(double hoursLater)
    {
        // PlayerPrefs survive the engine reset because they are read back from their file, which
        // is what lets gift, task and achievement state carry across a restart.
        Host.Reset();
        // Static instances and fields such as the current task set would otherwise still hold the
        // previous launch's values.
        ResetStatics();
        // The offset is assigned, not added, so each call states the hours since the test began.
        TimeServer.offset = TimeSpan.FromHours(hoursLater);
    }

    /// <summary>
    /// Makes a named child carrying T and returns that component, so prefab fields can point at it.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component { return Child(parent, name, typeof(T)).GetComponent<T>(); }

    /// <summary>
    /// Returns null when nothing sits at the path, which the tests use to tell whether a panel
    /// opened or closed.
    /// </summary>
    static GameObject Live(string name) { return GameObject.Find(name); }

    // ---- the menu scene with the daily task sets and the week gift ----
    static taskInfo TaskSet(DailyTask day, params int[] coins)
    {
        var t = new taskInfo { dt = day, aInfos = new task_awardInfo[coins.Length] };
        // Goal i of a set pays coins[i], and its text is the set name plus the index, so DM001's
        // second goal reads "DM001 goal 1" and pays 20.
        for (int i = 0; i < coins.Length; i++) t.aInfos[i] = new task_awardInfo { coinAward = coins[i], discription = day + " goal " + i };
        return t;
    }

    static taskInfo[] TaskSets()
    {
        // Three sets of three goals. The day count picks one, and after the third set it wraps to
        // the first.
        return new[] { TaskSet(DailyTask.DM001, 10, 20, 30), TaskSet(DailyTask.DM002, 40, 50, 60), TaskSet(DailyTask.DM003, 70, 80, 90) };
    }

    /// <summary>
    /// Day n of the login streak pays giftCoins[n]: 100 on the first day, 200 on the second.
    /// </summary>
    static readonly int[] giftCoins = { 100, 200, 300, 400, 500 };

    /// <summary>WeekGift: the award list panel (rewards, light ring, Get and quit buttons) beside the panel that shows the award.</summary>
    static void GiftPrefab()
    {
        GameObject root = UiPrefab("WeekGift");
        GameObject g = Child(root, "List", typeof(UIPanel), typeof(BaiduTimeGetter), typeof(LoginAwardList));
        var list = g.GetComponent<LoginAwardList>();
        list.aInfos = new awardInfo[giftCoins.Length];
        for (int i = 0; i < giftCoins.Length; i++)
        {
            list.aInfos[i] = new awardInfo { sprite = Part<UISprite>(g, "Award" + i), coinAward = giftCoins[i] };
            // Award i sits at x = i, so the light ring's x tells which day's award is marked.
            list.aInfos[i].sprite.transform.position = new Vector3(i, 0, 0);
        }
        list.lightRing = Part<UISprite>(g, "Ring");
        list.btnGet = Button(g, "BtnGet", typeof(ButtonGetListener)).GetComponent<UISprite>();
        Button(g, "BtnQuit", typeof(ButtonQuitMenu));
        list.targetPanel = Part<UIPanel>(root, "Result");
        // The result panel starts hidden, and the first test expects alpha 1 after Get.
        list.targetPanel.alpha = 0f;
        list.awardLabel = Part<UILabel>(list.targetPanel.gameObject, "AwardLabel");
    }

    static GameObject MenuScene()
    {
        UiPrefab("MajorUI", typeof(UIPanel));
        UiPrefab("LOADING", typeof(UIPanel));
        GiftPrefab();
        // One object carries every menu manager, with the task sets put on DM_Listener before any
        // frame runs.
        GameObject m = Make("Managers", typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(NGUIDelloc), typeof(fadeManager),
            typeof(DataManager), typeof(MissionManager), typeof(DM_Listener), typeof(BaiduTimeGetter), typeof(delayCallMenu));
        m.GetComponent<DM_Listener>().tInfos = TaskSets();
        return m;
    }

    /// <summary>Boots the menu scene; true when the week gift opened.</summary>
    static bool BootMenu()
    {
        MenuScene();
        // Two and a half seconds lets the boot read the network time and choose between the gift
        // and the plain menu.
        Host.StepSeconds(2.5f);
        return Live("640_1136WeekGift(Clone)") != null;
    }

    /// <summary>The player presses Get, waits for the award to show, then presses the quit button that takes it.</summary>
    static void TakeGift()
    {
        // Get only shows the award and quit pays it, so both presses and the waits after them are
        // needed before coins are stored.
        Host.Click(Live("640_1136WeekGift(Clone)/List/BtnGet"));
        Host.StepSeconds(1f);
        Host.Click(Live("640_1136WeekGift(Clone)/List/BtnQuit"));
        Host.StepSeconds(1f);
    }

    // ---- daily login award ----
    [Fact]
    public void FirstLoginOpensTheGiftAndTakingItAddsTheFirstDaysCoins()
    {
        // With no DateTime stored, the first launch counts as a new day, so the gift opens and no
        // loading screen appears.
        Assert.True(BootMenu());
        Assert.Null(Live("640_1136LOADING(Clone)"));
        Host.Click(Live("640_1136WeekGift(Clone)/List/BtnGet"));
        Host.StepSeconds(1f);
        // Day 0 pays giftCoins[0] = 100, shown as X100, while the total stays 0 until quit.
        Assert.Equal("X100", Live("640_1136WeekGift(Clone)/Result/AwardLabel").GetComponent<UILabel>().text);
        Assert.Equal(1f, Live("640_1136WeekGift(Clone)/Result").GetComponent<UIPanel>().alpha, 3);
        Assert.Equal(0, DataManager.instance.getTotalCoins());

        GameObject quit = Live("640_1136WeekGift(Clone)/List/BtnQuit");
        Host.Click(quit);
        Host.Click(quit);                  // refused: the first press is still fading
        Host.StepSeconds(1f);
        Assert.Null(Live("640_1136WeekGift(Clone)"));
        // The 100 coins arrive only after the fade. Day stays 0 for the first reward, and DateTime
        // marks today's gift as taken.
        Assert.Equal(100, DataManager.instance.getTotalCoins());
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Day"));
        Assert.True(PlayerPrefs.HasKey("DateTime"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void GiftWaitsADayThenTheStreakAdvancesAndResetsAfterTwoDays()
    {
        Assert.True(BootMenu());
        TakeGift();

        Restart(12);                       // same day: no gift, the main menu comes
        Assert.False(BootMenu());
        Assert.Null(Live("640_1136LOADING(Clone)"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));

        // 25 hours is past a day since the first take, so Day goes from 0 to 1 and pays 200, for
        // 100 + 200 = 300.
        Restart(25);                       // next day: the second reward, the light ring on it
        Assert.True(BootMenu());
        // The ring at x 1 is over award 1, the second day's.
        Assert.Equal(1f, Live("640_1136WeekGift(Clone)/List/Ring").transform.position.x, 3);
        TakeGift();
        Assert.Equal(300, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Day"));

        // 74 hours from the start is 49 after the last take, so the streak resets: Day returns to
        // 0 and pays 100, for 300 + 100 = 400.
        Restart(25 + 49);                  // two days missed: back to the first reward
        Assert.True(BootMenu());
        TakeGift();
        Assert.Equal(400, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Day"));
        Assert.Empty(Host.exceptions);
    }

    // ---- daily tasks ----
    /// <summary>The one scene of the game: the menu managers with the run's (GameManager, GameTime_Listener, the save file).</summary>
    static void TaskScene()
    {
        MenuScene();
        // The run managers join the menu managers in one scene, so tasks met in the run are
        // checked by the same DM_Listener.
        GameObject run = Make("RunManagers", typeof(GameManager), typeof(CoinDuplicator), typeof(foreverDataSaver), typeof(GameTime_Listener));
        var gt = run.GetComponent<GameTime_Listener>();
        // Minimal settings: one time section up to hour 2, and no speed-up sections or game-over
        // textures.
        gt.tSections = new[] { new TimeSection { hourMax = 2 } };
        gt.suSections = new SpeedUpSection[0];
        gt.gotInfos = new gameOverTexInfo[0];
    }

    /// <summary>The task panel: one row per goal of the day with its text, coins and done icon.</summary>
    static GameObject TaskPanel()
    {
        GameObject panel = Make("TaskPanel", typeof(UIPanel), typeof(multyTransformConfig), typeof(taskPanel_Listener));
        var mt = panel.GetComponent<multyTransformConfig>();
        mt.targetScale = Vector3.one;
        for (int i = 0; i < 3; i++)
        {
            var row = Child(panel, "Task" + i, typeof(UITexture), typeof(PanelTask_Listener)).GetComponent<PanelTask_Listener>();
            // Row i shows goal i of the current set, and the tests read each row's Content, Coins
            // and Done.
            row.taskIndex = i;
            row.animSeriaze = new string[0];
            row.mtConfig = mt;
            row.taskContent = Part<UILabel>(row.gameObject, "Content");
            row.coinAward = Part<UILabel>(row.gameObject, "Coins");
            row.FinishIcon = Part<UISprite>(row.gameObject, "Done");
        }
        return panel;
    }

    /// <summary>
    /// Alpha 1 means the row's goal is shown as done, and 0 means it is shown as open.
    /// </summary>
    static float DoneAlpha(GameObject panel, int row) { return panel.transform.Find("Task" + row + "/Done").GetComponent<UISprite>().alpha; }

    [Fact]
    public void DailyGoalsMetInTheRunAreRewardedOnceOnTheTaskPanel()
    {
        PlayerPrefs.SetString("DateTime", DateTime.UtcNow.ToString()); // today's gift taken: the plain menu comes
        // Registered as scene Main, so a reload of level 0 rebuilds the same managers and board.
        Action level0 = () => { TaskScene(); TaskBoard(new[] { "Run", "Jump" }); };
        Host.RegisterScene("Main", level0);
        level0();
        Host.StepSeconds(2.5f);            // boot: the first day's set is chosen from the network time
        Assert.Equal(DailyTask.DM001, DM_Listener.currentTaskInfo.dt);
        // Distance 1200 and 50 coins meet goals 0 and 1. The score of 1200 + 50 x 10 = 1700 stays
        // under goal 2's mark.
        DataManager.instance.updateDistance(1200f);
        DataManager.instance.collectCoins(50);
        Host.Step(1);

        GameObject panel = TaskPanel();
        Host.StepSeconds(1.5f);
        Assert.Equal("DM001 goal 1", panel.transform.Find("Task1/Content").GetComponent<UILabel>().text);
        Assert.Equal("20", panel.transform.Find("Task1/Coins").GetComponent<UILabel>().text);
        // The 50 collected coins plus 10 and 20 for goals 0 and 1.
        Assert.Equal(50 + 10 + 20, DataManager.instance.getTotalCoins());
        // A claimed goal leaves an Achieve key: keys exist for goals 0 and 1, and none for goal 2.
        Assert.True(PlayerPrefs.HasKey("Achieve0_0") && PlayerPrefs.HasKey("Achieve0_1"));
        Assert.False(PlayerPrefs.HasKey("Achieve0_2"));   // score 1700 < 3500: not met, nothing paid
        Assert.Equal(1f, DoneAlpha(panel, 1), 3);
        Assert.Equal(0f, DoneAlpha(panel, 2), 3);
        // FinishedTask_2 must read 2 after the two paid goals.
        Assert.Equal(2, PlayerPrefs.GetInt("FinishedTask_2"));

        UnityEngine.Object.Destroy(panel);
        Host.Step(1);
        panel = TaskPanel();               // shown again: claimed goals show done, nothing paid twice
        Host.StepSeconds(1.5f);
        // Still 80, because the claim keys stop a second payment.
        Assert.Equal(80, DataManager.instance.getTotalCoins());
        Assert.Equal(1f, DoneAlpha(panel, 0), 3);

        // Run again five minutes on (TotalScore's "again" reloads level 0, the time check is not
        // repeated): the board reads the time page and draws anew; the last goal, met in this run, is marked.
        string drawnAt = PlayerPrefs.GetString("TaskTimeStr");
        // Five minutes on is past the board's three-minute window, so a new draw time is expected.
        TimeServer.offset = TimeSpan.FromMinutes(5);
        // Runs the static reset a new run uses instead of a restart, so PlayerPrefs and the chosen
        // set stay.
        GameManager.instance.InitAllStaticMembers();
        Host.StepSeconds(1f);
        Assert.NotEqual(drawnAt, PlayerPrefs.GetString("TaskTimeStr"));
        // 3600 metres now passes goal 2, so once the panel opens the total is 80 + 30 = 110.
        DataManager.instance.updateDistance(3600f);
        Host.Step(1);
        panel = TaskPanel();
        Host.StepSeconds(1.5f);
        Assert.Equal(1f, DoneAlpha(panel, 2), 3);
        Assert.Equal(80 + 30, DataManager.instance.getTotalCoins());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TaskSetAdvancesEachDayAndAWrappedSetIsOfferedAgain()
    {
        // First launch gives set DM001, and 1200 metres claims its goal 0.
        TaskScene();
        Host.StepSeconds(2.5f);
        DataManager.instance.updateDistance(1200f);
        Host.Step(1);
        TaskPanel();
        Host.StepSeconds(1.5f);
        Assert.True(PlayerPrefs.HasKey("Achieve0_0"));

        Restart(12);                       // same day: same set
        TaskScene();
        Host.StepSeconds(2.5f);
        Assert.Equal(DailyTask.DM001, DM_Listener.currentTaskInfo.dt);

        // 20 hours from the first launch is still day 0.
        Restart(20);                       // again that day: the day still counts from the first launch
        TaskScene();
        Host.StepSeconds(2.5f);

        // 37 hours is day 1 (37 / 24 rounded down), so TaskDay is 1 and the set is DM002.
        Restart(12 + 25);                  // a day later: the next set
        TaskScene();
        Host.StepSeconds(2.5f);
        Assert.Equal(DailyTask.DM002, DM_Listener.currentTaskInfo.dt);
        Assert.Equal(1, PlayerPrefs.GetInt("TaskDay"));

        // 86 hours is day 3, and with three sets the count wraps to the first. Its Achieve keys
        // from day 0 are deleted, so goal 0 can pay again.
        Restart(12 + 25 + 49);             // two days on: past the last set back to the first, its old claims cleared
        TaskScene();
        Host.StepSeconds(2.5f);
        Assert.Equal(3, PlayerPrefs.GetInt("TaskDay"));
        Assert.Equal(DailyTask.DM001, DM_Listener.currentTaskInfo.dt);
        Assert.False(PlayerPrefs.HasKey("Achieve0_0"));
        Assert.Empty(Host.exceptions);
    }

    static void DailyTaskBoard(string[] names)
    {
        MenuScene();
        TaskBoard(names);
    }

    static void TaskBoard(string[] names)
    {
        GameObject board = Make("TaskBoard", typeof(BaiduTimeGetter), typeof(TheDailyTasks), typeof(TaskUI));
        // TaskNumber matches the name list, so a draw can pick any of the given names.
        board.GetComponent<TheDailyTasks>().TaskNumber = names.Length;
        var ui = board.GetComponent<TaskUI>();
        ui.taskInfo = Array.ConvertAll(names, n => new TaskInfo { TaskName = n });
        ui.TaskContent = Part<UILabel>(board, "Content");
    }

    [Fact]
    public void DailyTaskBoardDrawsATaskAtMostOnceInThreeMinutes()
    {
        string[] names = { "Run", "Jump", "Collect" };
        DailyTaskBoard(names);
        Host.Step(1);
        // The default of -1 makes a missing draw fail the range check.
        int code = PlayerPrefs.GetInt("taskCode", -1);
        Assert.InRange(code, 0, 2);
        Assert.Equal(names[code], GameObject.Find("TaskBoard/Content").GetComponent<UILabel>().text);
        string drawnAt = PlayerPrefs.GetString("TaskTimeStr");

        // Restart takes hours, so 2 / 60 is two minutes. That is under the three-minute window, so
        // TaskTimeStr keeps the old draw time.
        Restart(2 / 60.0);                 // two minutes later: no new draw
        DailyTaskBoard(names);
        Host.Step(1);
        Assert.Equal(drawnAt, PlayerPrefs.GetString("TaskTimeStr"));

        // Five minutes from the start is past the window, so the draw time changes.
        Restart(5 / 60.0);
        DailyTaskBoard(names);
        Host.Step(1);
        Assert.NotEqual(drawnAt, PlayerPrefs.GetString("TaskTimeStr"));
        Assert.Empty(Host.exceptions);
    }

    // ---- achievements ----
    static GameObject AchievementScene(achieveMode mode, params coinAchieveSetment[] coinSettings)
    {
        // Run managers with two distance thresholds, of which only the 500 one unlocks an item.
        GameObject m = Make("RunManagers", typeof(GameManager), typeof(DataManager), typeof(MissionManager), typeof(RUNNNERACHIEVEMENTS), typeof(COINACHIEVEMANAGER));
        m.GetComponent<RUNNNERACHIEVEMENTS>().raSetments = new[] {
            new runnerAchiveSetment { jurneyInneed = 100, achieveName = "Run100" },
            new runnerAchiveSetment { jurneyInneed = 500, achieveName = "Run500", UnlockItem = Host.NewPrefab("GoldenCoin") } };
        m.GetComponent<COINACHIEVEMANAGER>().caSetments = coinSettings;
        m.GetComponent<COINACHIEVEMANAGER>().aMode = mode;
        Make("Runner", typeof(PlayerController));
        // Two frames let the managers and the runner start before the game begins.
        Host.Step(2);
        GameManager.instance.startGame(false);
        return m;
    }

    static void RunForward(float metres, int frames = 10)
    {
        Transform runner = PlayerController.instance.transform;
        // Moves the runner along its facing in equal steps, one frame each, so 600 metres over 30
        // frames is 20 per frame.
        for (int i = 0; i < frames; i++) { runner.position += runner.forward * (metres / frames); Host.Step(1); }
    }

    [Fact]
    public void ReachedDistanceAndCoinThresholdsAreStoredAndCountNextRun()
    {
        // The unlock list is static and would otherwise keep items from another test.
        CoinCreater.unlockCoinList.Clear();
        GameObject m = AchievementScene(achieveMode.Coin, new coinAchieveSetment { coinInNeed = 20, achieveName = "Coin20" }, new coinAchieveSetment { coinInNeed = 50, achieveName = "Coin50" });
        RunForward(600f, 30);
        // 60 coins pass both coin thresholds, 20 and 50.
        DataManager.instance.collectCoins(60);
        Host.Step(2);
        Assert.Equal(600, DataManager.instance.getDistance());
        foreach (string a in new[] { "Run100", "Run500", "Coin20", "Coin50" })
            Assert.Equal(a, PlayerPrefs.GetString(a));
        // Only Run500 carries an item, so the list holds exactly that one.
        Assert.Equal(new[] { m.GetComponent<RUNNNERACHIEVEMENTS>().raSetments[1].UnlockItem }, CoinCreater.unlockCoinList);

        Restart(0);                        // the next run counts them: score multiplier 1 + 4
        AchievementScene(achieveMode.Coin, new coinAchieveSetment { coinInNeed = 20, achieveName = "Coin20" }, new coinAchieveSetment { coinInNeed = 50, achieveName = "Coin50" });
        // The count comes from the names stored in the last run, before this run earns anything.
        Assert.Equal(4, MissionManager.instance.achieveMentCount);
        Assert.Equal(5f, MissionManager.instance.getScoreMultiplier());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ScoreModeCountsAnEarnedAchievementOnceAndStoresTheNewOne()
    {
        PlayerPrefs.SetString("Score100", "Score100");     // earned in an earlier run
        AchievementScene(achieveMode.Score, new coinAchieveSetment { coinInNeed = 100, achieveName = "Score100" }, new coinAchieveSetment { coinInNeed = 300, achieveName = "Score300" });
        // Counted at start because its name is already stored, while Score300 is not.
        Assert.Equal(1, MissionManager.instance.achieveMentCount);
        DataManager.instance.collectCoins(10);              // score (10 coins x 10) x 2 = 200
        Host.Step(2);
        // 200 is below 300, so no key is stored yet.
        Assert.False(PlayerPrefs.HasKey("Score300"));
        DataManager.instance.collectCoins(5);               // 300
        Host.Step(2);
        Assert.Equal("Score300", PlayerPrefs.GetString("Score300"));
        // Still 1, because a threshold met during the run is stored but not added to this run's
        // count.
        Assert.Equal(1, MissionManager.instance.achieveMentCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RunDistanceCountsForwardNeverBelowZeroAndNotInBossBattles()
    {
        AchievementScene(achieveMode.Coin);
        RunForward(50f);
        RunForward(-80f);                  // running back takes distance off, down to 0 at most
        // 50 - 80 would be -30, and the total is held at 0.
        Assert.Equal(0, DataManager.instance.getDistance());
        BossModeExit.bossBattle = true;
        // The finally turns the static flag off even if the run throws, so later tests see it off.
        try { RunForward(300f); }
        finally { BossModeExit.bossBattle = false; }
        RunForward(30f);
        // The 300 boss metres are not counted, so 0 + 30 = 30, short of Run100.
        Assert.Equal(30, DataManager.instance.getDistance());
        Assert.False(PlayerPrefs.HasKey("Run100"));
        Assert.Empty(Host.exceptions);
    }

    // ---- saved data ----
    static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "foreverData.txt"); } }

    static GameObject SaveScene()
    {
        // Three textures for the brow to choose from, registered under their resource paths.
        for (int i = 0; i < 3; i++) Host.RegisterResource("KartCharacter/BOY/BROW/Brow" + i, new Texture2D(2, 2));
        Make("Managers", typeof(CoinDuplicator), typeof(foreverDataSaver), typeof(MonoRecordListener), typeof(RankAsBoughtSequence));
        GameObject brow = Make("Brow", typeof(MeshRenderer), typeof(textureChange));
        // One frame lets the saver and listeners start and read the file and PlayerPrefs.
        Host.Step(1);
        return brow;
    }

    [Fact]
    public void PurchaseOrderAndTextureChoiceAreSavedEncryptedAndReadBackAfterRestart()
    {
        // Purchases go under character 0 and are read back from list "0", and every saved line
        // starts with 0:.
        itemManager.characterId = 0;
        GameObject brow = SaveScene();
        RankAsBoughtSequence.instance.recordPurchase("Sword");
        RankAsBoughtSequence.instance.recordPurchase("Shield");
        RankAsBoughtSequence.instance.recordPurchase("Sword");     // bought again: keeps its first place
        brow.GetComponent<textureChange>().changeIndex(2);
        brow.GetComponent<textureChange>().Save();
        // Quitting writes the file: two lines, one per distinct purchase, with neither name in
        // plain text.
        Host.ApplicationQuit();
        string[] lines = File.ReadAllLines(SaveFile);
        Assert.Equal(2, lines.Length);
        Assert.All(lines, l => { Assert.StartsWith("0:", l); Assert.DoesNotContain("Sword", l); Assert.DoesNotContain("Shield", l); });
        // BrowTexture is kept in the save format, not as the bare index 2.
        Assert.NotEqual("2", PlayerPrefs.GetString("BrowTexture"));

        Restart(0);
        brow = SaveScene();
        foreverDataSaver saver = foreverDataSaver.getMyDataSaver();
        // Read back in purchase order, with Sword first and Shield second.
        Assert.Equal("Sword", saver.getPureValue(0, "0"));
        Assert.Equal("Shield", saver.getPureValue(1, "0"));
        textureChange tc = brow.GetComponent<textureChange>();
        // The saved index 2 is applied to the renderer when the brow starts.
        Assert.Same(tc.selectedTextures[2], brow.renderer.material.mainTexture);
        Make("EyeBrow", typeof(MeshRenderer), typeof(textureChange));
        Host.Step(1);
        GameObject.Find("EyeBrow").GetComponent<textureChange>().Save();
        MonoRecordListener.getMyListener().RemoveGameObject(brow);  // the key list came back from the quit save
        Assert.False(PlayerPrefs.HasKey("BrowTexture"));
        Assert.True(PlayerPrefs.HasKey("EyeBrowTexture"));          // another object's name holding "Brow" keeps its own
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RemovedPurchaseStaysGoneAfterRestartAndAPlainValueIsReadAsItStands()
    {
        itemManager.characterId = 0;
        SaveScene();
        foreach (string prop in new[] { "Sword", "Shield", "Wing" }) RankAsBoughtSequence.instance.recordPurchase(prop);
        // Deleting Shield moves Wing up to index 1.
        foreverDataSaver.getMyDataSaver().deletePureData("Shield", "0");
        PlayerPrefs.SetString("BrowTexture", "1");              // not in the save format

        Restart(0);
        GameObject brow = SaveScene();
        foreverDataSaver saver = foreverDataSaver.getMyDataSaver();
        // Two entries are left after the restart, because the deletion reached the file.
        Assert.Equal(2, saver.getDataList("0").Count);
        Assert.Equal("Wing", saver.getPureValue(1, "0"));
        Assert.False(saver.hasPureValue("Shield", "0"));
        // The plain "1" is taken as texture index 1.
        Assert.Same(brow.GetComponent<textureChange>().selectedTextures[1], brow.renderer.material.mainTexture);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SaveFileWipedAtTheFirstLaunchIsNotWrittenBack()
    {
        itemManager.characterId = 0;
        SaveScene();
        RankAsBoughtSequence.instance.recordPurchase("Sword");   // saved before the first-launch mark

        Restart(0);
        SaveScene();
        // GameTime_Listener's start runs the first-launch step that clears the file.
        Make("RunManagers", typeof(GameManager), typeof(GameTime_Listener));
        Host.Step(1);                                             // the first launch wipes the file
        Assert.Empty(foreverDataSaver.getMyDataSaver().getDataList("0"));
        RankAsBoughtSequence.instance.recordPurchase("Shield");
        // Only Shield is written, and Sword, cleared from memory, is not written back.
        Assert.Single(File.ReadAllLines(SaveFile));
        Assert.Empty(Host.exceptions);
    }

    // ---- analytics ----
    [Fact]
    public void AnalyticsStartsOnceAndReceivesLevelsPaymentPausesAndQuit()
    {
        GameObject umeng = Host.NewPrefab("Umeng");
        var ex = umeng.AddComponent<Example>();
        // Key, store and level name appear unchanged in every logged call below.
        ex.appKey = "APPKEY"; ex.appStore = "store"; ex.levelName = "Endless";
        umeng.AddComponent<UmengManager>();
        UnityEngine.Object.Instantiate(umeng);
        Host.ApplicationPause(false);                      // the engine's call as the object starts: running
        // Instantiating sends the start and one resume, and the pause(false) call sends one more
        // resume.
        Assert.Equal(new[] { "Analytics.StartWithAppKeyAndChannelId(APPKEY, store)", "Analytics.onResume(APPKEY, store)", "Analytics.onResume(APPKEY, store)" }, Umeng.UmengLog.sent);

        Host.RegisterResource("UI/640_1136UI/640_1136GameOver", Host.NewPrefab("640_1136GameOver"));
        GameObject m = Make("Managers", typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(DataManager), typeof(GameManager), typeof(GamePillingListener));
        m.GetComponent<GamePillingListener>().sInfos = new[] { new storeInfo { productId = "001", price = 6f, productName = "Diamonds", description = "60 diamonds", Diamonds_75 = 60, UnLockTags = new string[0] } };
        Host.Step(1);
        // Cleared so the list below holds only this run's calls.
        Umeng.UmengLog.sent.Clear();
        Example.instance.StartLevel();
        GameManager.instance.startGame(false);
        // Restarting ends the level, which is logged as FinishLevel.
        GameManager.instance.restartGame(false);             // the run ends
        JavaStandIns.PayStandIn.payNextOrder = true;
        // Buying product 001 logs a payment at its price of 6 and adds its 60 diamonds.
        GamePillingListener.instance.Purchase("001");
        Host.Step(2);
        // Pause and resume each log one call, and quit logs the process end.
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Host.ApplicationQuit();
        Assert.Equal(new[] { "GA.StartLevel(Endless)", "GA.FinishLevel(Endless)", "GA.Pay(6, Source10, 1)",
            "Analytics.onPause()", "Analytics.onResume(APPKEY, store)", "Analytics.onKillProcess()" }, Umeng.UmengLog.sent);
        Assert.Equal(60, DataManager.instance.getTotalDiamond());

        Umeng.UmengLog.sent.Clear();
        // The start call is not repeated once analytics has started.
        UnityEngine.Object.Instantiate(umeng);             // a later scene's Example: analytics is not started again
        Assert.DoesNotContain(Umeng.UmengLog.sent, s => s.StartsWith("Analytics.StartWith"));
        Assert.Empty(Host.exceptions);
    }
}
