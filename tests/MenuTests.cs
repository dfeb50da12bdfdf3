/*
 * Tests the menus, the opening intro and its skip, character selection and the training run. Each
 * test builds a scene from components on new GameObjects, steps the host clock, clicks or swipes,
 * and then checks live objects, PlayerPrefs and static instances. Builder methods make the prefabs
 * the game loads: UI ones through UiPrefab, scene ones through Host.NewPrefab. MainScene registers
 * a "Main" builder so that a reload of level 0 makes the managers again, and MenuPoints adds the
 * start and target points that sliding elements move between. Each test builds its scene before it
 * steps and ends by asserting that the host recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boot and menus, the opening intro, character select and the tutorial.</summary>
public class MenuTests : TestWorld
{
    /// <summary>
    /// Path prefixes for GameObject.Find on the instantiated start menu and character select;
    /// "(Clone)" is the name Unity gives an instantiated copy, so the paths only resolve once the
    /// menus have been loaded.
    /// </summary>
    const string Start = "640_1136MajorUI(Clone)/StartMenu/", Select = "640_1136CharacterSelectionNew(Clone)/";

    // ---- builders: what the scene and the prefabs hold, with their inspector fields ----
    GameObject managers;
    /// <summary>
    /// The three hero prefabs, made by MainScene or by the scroll-view test; ShownModel and the
    /// Clones lookups in the tests index into it, so one of those must run first.
    /// </summary>
    GameObject[] characters;

    void MenuScene()
    {
        // Started before the managers are made; the boot test expects the loading panel to be gone
        // only after one stepped second, once the network time has come.
        TimeServer.Start();
        // All the menu managers sit on one object, which MainScene's builder and the scroll-view
        // test extend by adding more components to this field.
        managers = Make("Managers", typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(NGUIDelloc), typeof(fadeManager),
            typeof(SHMRangeMent), typeof(AudioManager), typeof(GameManager), typeof(DataManager), typeof(BaiduTimeGetter), typeof(delayCallMenu));
        managers.GetComponent<delayCallMenu>().giftOn = false; // the login award is tested on its own
        // The tag makes this camera Camera.main, which the intro test checks for its parent and
        // the select test checks for its field of view.
        Make("Main Camera", typeof(Camera)).tag = "MainCamera";
    }

    /// <summary>
    /// Child adds the types in before to the new child, and T is added after them. For example,
    /// Comp&lt;InputTip&gt;(ui, "Arrow0", typeof(UISprite)) gives the arrow its UISprite before its
    /// InputTip. The component is returned so its fields can be set inline.
    /// </summary>
    static T Comp<T>(GameObject parent, string name, params Type[] before) where T : Component
    {
        return Child(parent, name, before).AddComponent<T>();
    }

    static Transform Point(GameObject parent, string name, Vector3 at)
    {
        // transform.position is in world space, so the given point holds wherever the parent sits.
        Transform t = Child(parent, name).transform;
        t.position = at;
        return t;
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so an Assert.Null on it passes for a destroyed
    /// object and for a deactivated one alike.
    /// </summary>
    static GameObject Live(string name) { return GameObject.Find(name); }

    /// <summary>
    /// Reuses the scene's points parent if one is live and makes it otherwise, so MenuPoints and
    /// the tile test add their points under the same object.
    /// </summary>
    static GameObject Points() { return Live("640_1136Points") ?? new GameObject("640_1136Points"); }

    static GameObject[] Clones(GameObject prefab)
    {
        // FindObjectsOfType returns only active Transforms, so inactive copies are skipped; the
        // result is empty when no copy is live, and tests that index it rely on the order in which
        // Unity returns them.
        return Array.FindAll(Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject), g => g.name == prefab.name + "(Clone)");
    }

    /// <summary>MajorUI: the menu manager's panel, the theme, the start menu with a link to Setting;
    /// Setting slides in and its back button reloads MajorUI.</summary>
    static GameObject MajorUIPrefab()
    {
        // The MajorUI root holds its own panel, the menu manager and MajorUIListener; the boot
        // test reads the start panel back through MajorUIListener.instance.
        GameObject major = UiPrefab("MajorUI", typeof(UIPanel), typeof(startGameMenuManager), typeof(MajorUIListener));
        // The theme starts hidden: the boot test expects alpha 1 once boot is done, and the select
        // test expects it back at 0 while the selection is shown.
        Child(major, "Theme", typeof(UIPanel), typeof(ThemePanelListener)).GetComponent<UIPanel>().alpha = 0f;
        UIPanel start = Comp<UIPanel>(major, "StartMenu");
        // The start panel starts at alpha 0 so the tests can see the fade-in to 1 after boot and
        // the fade-out to 0 when a tile is clicked or the intro is skipped.
        start.alpha = 0f;
        major.GetComponent<MajorUIListener>().startMenuPanel = start;
        // The boot test expects the start menu inactive while Charts is open and active again once
        // Setting's back button has reloaded MajorUI.
        major.GetComponent<startGameMenuManager>().hidePanels = new[] { start };
        Button(start.gameObject, "BtnSetting", typeof(ButtonMenuLink)).GetComponent<ButtonMenuLink>().linkName = "Setting";
        // The boot test expects LOADING to be gone after boot, and Mask to be present on the menu
        // but gone while Charts or LEVELUP is shown.
        UiPrefab("LOADING", typeof(UIPanel));
        UiPrefab("Mask", typeof(UIPanel));
        GameObject setting = UiPrefab("Setting", typeof(UIPanel));
        GameObject body = Child(setting, "SettingBody", typeof(UISprite), typeof(multyTransformConfig), typeof(PanelFadeIn));
        // The back button's MenuClick fades the Setting panel, and its pf_RestartListener gets the
        // body's PanelFadeIn; after two seconds the boot test expects Setting gone and the start
        // panel back at alpha 1.
        GameObject back = Button(body, "BtnBack", typeof(MenuClick), typeof(pf_RestartListener));
        back.GetComponent<MenuClick>().metroPanel = setting.GetComponent<UIPanel>();
        back.GetComponent<pf_RestartListener>().pfIn = body.GetComponent<PanelFadeIn>();
        // Returns StartMenu rather than the MajorUI root, so the buttons callers add sit under the
        // path that the Start prefix finds.
        return start.gameObject;
    }

    static void MenuPoints()
    {
        // Each element gets a start point at the origin and a target point 5 below it; for
        // example, the level-up test expects the Board at y -5 after sliding out and back at y 0
        // after returning.
        foreach (string n in new[] { "SettingBody", "Board", "Tip", "BtnBack" })
        {
            Point(Points(), "StartPoint" + n, Vector3.zero);
            Point(Points(), "TargetPoint" + n, new Vector3(0, -5, 0));
        }
    }

    static AnimationClip Clip(string name, float length, WrapMode wrap = WrapMode.Once)
    {
        // The clip holds no curves; only its name, length and wrap matter, and the lengths set the
        // intro's timing (opani 1 s, then mix 0.5 s).
        return new AnimationClip { name = name, length = length, wrapMode = wrap };
    }

    static GameObject CharacterPrefab(string name)
    {
        GameObject c = Host.NewPrefab(name);
        Animation anim = c.AddComponent<Animation>();
        // idle, run and idle2 loop, and mix plays once for 0.5 s; the intro test checks the hero
        // clone playing idle2 at first and run later.
        foreach (AnimationClip clip in new[] { Clip("idle", 1f, WrapMode.Loop), Clip("run", 1f, WrapMode.Loop), Clip("idle2", 1f, WrapMode.Loop), Clip("mix", 0.5f) })
            anim.AddClip(clip, clip.name);
        // PlayerAnimation and a BoxCollider make each hero clone a body that can move and hit
        // triggers.
        c.AddComponent<PlayerAnimation>();
        c.AddComponent<BoxCollider>();
        return c;
    }

    /// <summary>The opening (ValidDatas.startScene): its points and clips, the trigger that ends it, its skip menu.</summary>
    static GameObject OpeningPrefab()
    {
        GameObject op = Host.NewPrefab("OpenScene01");
        // The intro listener gets the camera, dragon and character points and both sets of clips,
        // so every field it uses is set before the opening is instantiated.
        var ol = op.AddComponent<OPENSCENE01LISTENER>();
        ol.cameraPoint = Child(op, "CameraPoint").transform;
        // The dragon starts at z -5; the intro test expects the live Dragon there just after the
        // intro begins and farther up the z axis once it runs.
        ol.dragonPoint = Point(op, "DragonPoint", new Vector3(0, 0, -5));
        ol.characterPoint = Child(op, "CharacterPoint").transform;
        ol.characterPoint.rotation = Quaternion.Euler(0, 180, 0); // faces the dragon, turns round to run
        // The dragon plays opani (1 s) and then dmix (0.5 s) before drun loops; the character
        // plays idle2, then mix, then run.
        ol.dragonOpani = Clip("opani", 1f); ol.dragonMix = Clip("dmix", 0.5f); ol.dragonRun = Clip("drun", 1f, WrapMode.Loop);
        ol.characterIdle2 = Clip("idle2", 1f, WrapMode.Loop); ol.characterMix = Clip("mix", 0.5f); ol.characterRun = Clip("run", 1f, WrapMode.Loop);
        // The intro tests find their runner as a clone of the selected hero, characters[0], and
        // not of this prefab.
        ol.Character = CharacterPrefab("Fallback");
        // A trigger box at z 30. The only-runner test expects the intro's own character to pass z
        // 31 without loading anything, while a Runner carrying PlayerController placed at z 30
        // loads Main.
        GameObject trigger = Child(op, "StartTrigger", typeof(BoxCollider), typeof(GameStartTrigger));
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        trigger.transform.position = new Vector3(0, 0, 30);
        // The skip menu is a separate UI prefab; clicking its BtnSkip is expected to load Main,
        // remove the opening and set the game active.
        Button(UiPrefab("AnimationSkip", typeof(UIPanel)), "BtnSkip", typeof(SkipClick));
        return op;
    }

    /// <summary>The menu backdrop StartButtonListener shows: the selected character runs before a turning scene.</summary>
    static GameObject BackdropPrefab()
    {
        GameObject b = Host.NewPrefab("MenuBackdrop");
        // SceneRotate gets a run point for the selected character, a camera point at (0, 2, -6)
        // and a dragon point at z -3.
        var sr = b.AddComponent<SceneRotate>();
        sr.playerTransform = Child(b, "RunPoint").transform;
        sr.cameraTransform = Point(b, "CamPoint", new Vector3(0, 2, -6));
        sr.dragonPoint = Point(b, "DragonPoint", new Vector3(0, 0, -3));
        // An empty array gives the backdrop no camera configurations.
        sr.ccInfos = new cameraConfigInfo[0];
        return b;
    }

    static GameObject CharacterScenePrefab()
    {
        GameObject sc = Host.NewPrefab("CharacterScene");
        var cs = sc.AddComponent<CharacterSelectionSceneryListener>();
        // The player point sits at z 50, which ShownModel uses to tell the displayed hero from the
        // copies on the backdrop and the intro.
        cs.playerTransform = Point(sc, "PlayerPoint", new Vector3(0, 0, 50));
        cs.cameraTransform = Point(sc, "CameraPoint", new Vector3(0, 1, 46));
        // The select test expects Camera.main to take this field of view once the selection opens.
        cs.fieldOfView = 40f;
        cs.selectionEffect = Host.NewPrefab("SelectFx");
        // The effect prefab carries a NcCurveAnimation on a child named Curve.
        Child(cs.selectionEffect, "Curve", typeof(NcCurveAnimation));
        cs.ccInfos = new cameraConfigInfo[0];
        return sc;
    }

    /// <summary>CharacterSelectionNew: prev/next, the lock button (character 1 is locked), gifts, the level
    /// board and name card, START and BACK, a level-up link that locked characters refuse; and LockTip.</summary>
    static void CharacterSelectPrefab()
    {
        GameObject m = UiPrefab("CharacterSelectionNew", typeof(UIPanel));
        var ncs = Comp<NewCharacterSelectionListener>(m, "Selection");
        // The UI camera sits at z -10, facing the touch-area corners at (-2, 2) and (2, -2). The
        // drag test expects a touch at (20, 20) to fall outside that area and a touch at (320,
        // 568) to fall inside it.
        ncs.uiCamera = Comp<Camera>(m, "UICamera");
        ncs.uiCamera.transform.position = new Vector3(0, 0, -10);
        ncs.touchArea_LeftTop = Point(m, "LeftTop", new Vector3(-2, 2, 0));
        ncs.touchArea_RightButtom = Point(m, "RightBottom", new Vector3(2, -2, 0));
        ncs.btnLock = Button(m, "BtnLock", typeof(lockButton_Listener));
        // Only id 1 is listed, so only Hero1 reports isLocking; setting PlayerPrefs "1Solve" to 1
        // is expected to unlock it while it is shown.
        ncs.lkInfos.Add(new lockInfo { id = 1, linkButton = Button(m, "BtnBuyHero1") });
        ncs.lockPanels = new UIPanel[0];
        // The three gift buttons and the prev/next buttons are separate children, found by the
        // Select path in the tests.
        ncs.btnGift001 = Button(m, "Gift1"); ncs.btnGift002 = Button(m, "Gift2"); ncs.btnGift003 = Button(m, "Gift3");
        ncs.btnPre = Button(m, "BtnPre"); ncs.btnNext = Button(m, "BtnNext");
        ncs.TipPoint = Child(m, "TipPoint").transform;
        // The Board has no StartPoint or TargetPoint of its own here; MenuPoints provides
        // StartPointBoard and TargetPointBoard under the shared points object.
        Child(ncs.gameObject, "Board", typeof(multyTransformConfig));
        var ld = Comp<levelDetermine>(m, "LevelBoard");
        // Empty arrays give the level board no stars, blood elements or add buttons to drive.
        ld.levelStars = new UISprite[0]; ld.bloodElements = new UISprite[0]; ld.adbListeners = new addButtonListener[0];
        var nc = Comp<NameCard_Panel>(m, "NameCard");
        nc.smartWordAsset = new TextAsset("");
        nc.uif_NameCard = Button(nc.gameObject, "Card").GetComponent<UIFadeManager>();
        nc.name_Input = Comp<UIInput>(nc.gameObject, "NameInput");
        // START and BACK each pair a MenuClick, which fades this panel, with a
        // GAMEMENUBUTTONLISTENER whose cType picks the action: START opens the opening and saves
        // the selection, and BACK reloads Main.
        GameObject start = Button(m, "BtnStart", typeof(MenuClick), typeof(GAMEMENUBUTTONLISTENER));
        start.GetComponent<MenuClick>().metroPanel = m.GetComponent<UIPanel>();
        start.GetComponent<GAMEMENUBUTTONLISTENER>().cType = clickType.START;
        GameObject back = Button(m, "BtnBack", typeof(MenuClick), typeof(multyTransformConfig), typeof(GAMEMENUBUTTONLISTENER));
        back.GetComponent<MenuClick>().metroPanel = m.GetComponent<UIPanel>();
        back.GetComponent<GAMEMENUBUTTONLISTENER>().cType = clickType.BACK;
        var lv = Button(m, "BtnLevelUp", typeof(AnimationButton_Click)).GetComponent<AnimationButton_Click>();
        // With unActiveIfLock set, a tap on a locked character shows LockTip instead of opening
        // LEVELUP; on an unlocked one it slides the Board out and opens LEVELUP.
        lv.unActiveIfLock = true; lv.targetLinkMenu = "LEVELUP"; lv.animSeriaze = new string[0]; lv.linkTransferButtons = new UIFadeManager[0];
        // LEVELUP's back button is expected to slide the Board back, restore Mask and keep the
        // same hero shown.
        Button(UiPrefab("LEVELUP", typeof(UIPanel)), "BtnBack", typeof(PropGrooveBack));
        GameObject tip = Child(UiPrefab("LockTip", typeof(UIPanel)), "Tip", typeof(UISprite), typeof(multyTransformConfig), typeof(PanelFadeIn));
        // lockTipDepthListener drives the tip through its PanelFadeIn; the select test expects one
        // tip after two taps and none four seconds later.
        tip.AddComponent<lockTipDepthListener>().pfIn = tip.GetComponent<PanelFadeIn>();
    }

    /// <summary>The first scene as the host loads it, again on every reload of level 0.</summary>
    void MainScene()
    {
        // The prefabs are made once, outside build, so a reload of Main instantiates the same
        // prefabs again.
        GameObject startMenu = MajorUIPrefab();
        GameObject opening = OpeningPrefab();
        characters = new[] { CharacterPrefab("Hero0"), CharacterPrefab("Hero1"), CharacterPrefab("Hero2") };
        // BtnPlay shows the backdrop, so the first characters[0] clone runs there, before the
        // intro makes its own.
        var play = Button(startMenu, "BtnPlay", typeof(StartButtonListener)).GetComponent<StartButtonListener>();
        play.metroPanel = startMenu.GetComponent<UIPanel>();
        play.startScene = BackdropPrefab();
        Button(startMenu, "BtnCharacters", typeof(NewCharacterSelect_Trigger)).GetComponent<NewCharacterSelect_Trigger>().characterSelectScene = CharacterScenePrefab();
        CharacterSelectPrefab();
        // Rebuilds the managers and scene objects; it runs now and again each time the host loads
        // "Main".
        Action build = () =>
        {
            MenuScene();
            // loadStartScene instantiates this opening; StartIntro calls it directly, and a START
            // click reaches the same opening.
            managers.AddComponent<ValidDatas>().startScene = opening;
            foreach (Type t in new[] { typeof(GAMEHUNGLISTENER), typeof(CameraController), typeof(BeingHitEffect), typeof(CameraHorShake) })
                managers.AddComponent(t);
            // The titles follow the prefab order, so Item1 in the scroll view is expected to read
            // "Bo".
            Built<StaticData>("StaticData", sd => { sd.characterPrefab = characters; sd.characterTitle = new[] { "Ann", "Bo", "Cy" }; });
            Make("Dragon", typeof(Animation), typeof(DragonAutoMove));
        };
        // After this the host reruns build on a load of Main, and the tests compare
        // Host.loadedLevels with { "Main" }.
        Host.RegisterScene("Main", build);
        build();
        // The menu points are added once, after the first build.
        MenuPoints();
    }

    // the model the selection scenery shows on its player point
    GameObject ShownModel()
    {
        // Finds the first hero clone standing exactly on the selection's PlayerPoint at z 50, and
        // returns null if there is none.
        foreach (GameObject c in characters)
            foreach (GameObject g in Clones(c))
                if (g.transform.position.z == 50f) return g;
        return null;
    }

    // the opening as the START of the character select starts it
    void StartIntro(float seconds)
    {
        // One second of boot, then the opening is started directly. IntroPlays steps 0.02 s to see
        // the starting poses, and the only-runner test steps 5 s so the intro's character runs
        // past the trigger.
        MainScene();
        Host.StepSeconds(1f);
        ValidDatas.instance.loadStartScene();
        Host.StepSeconds(seconds);
    }

    void OpenCharacterSelect()
    {
        MainScene();
        Host.StepSeconds(1f);
        // Opens the selection from the start menu; half a second lets it show its first hero.
        Host.Click(Live(Start + "BtnCharacters"));
        Host.StepSeconds(0.5f);
    }

    // ---- boot and menu navigation ----
    [Fact]
    public void BootShowsMajorUIAndButtonsMoveBetweenMenus()
    {
        GameObject start = MajorUIPrefab();
        // BtnBest gets its own transform config and links to Charts without any animation or
        // transfer buttons.
        var best = Button(start, "BtnBest", typeof(multyTransformConfig), typeof(BestButton_Click)).GetComponent<BestButton_Click>();
        best.mtConfig = best.GetComponent<multyTransformConfig>(); best.parentPanel = start.GetComponent<UIPanel>();
        best.targetLinkMenu = "Charts"; best.animSeriaze = new string[0]; best.linkTransferButtons = new UIFadeManager[0];
        GameObject charts = UiPrefab("Charts", typeof(UIPanel));
        // Built at depth 3; after opening, the test expects Row at depth 30 and Photo at local z
        // -15.
        Comp<UISprite>(charts, "Row").depth = 3;
        Comp<UITexture>(charts, "Photo");
        Button(charts, "BtnSetting", typeof(ButtonMenuLink)).GetComponent<ButtonMenuLink>().linkName = "Setting";
        MenuScene();
        MenuPoints();
        Host.StepSeconds(1f); // the network time came: loading goes, MajorUI fades in
        Assert.Null(Live("640_1136LOADING(Clone)"));
        Assert.Equal(1f, ThemePanelListener.themePanel.alpha);
        Assert.Equal(1f, MajorUIListener.instance.startMenuPanel.alpha);
        Assert.NotNull(Live("640_1136Mask(Clone)"));

        // Half a second more than the boot step lets the link finish.
        Host.Click(Live(Start + "BtnBest"));
        Host.StepSeconds(1.5f);
        Assert.Equal(30, Live("640_1136Charts(Clone)/Row").GetComponent<UISprite>().depth);
        Assert.Equal(-15f, Live("640_1136Charts(Clone)/Photo").transform.localPosition.z);
        Assert.Null(Live("640_1136Mask(Clone)"));
        // hidePanels deactivates the start menu while Charts is open.
        Assert.False(MajorUIListener.instance.startMenuPanel.gameObject.activeSelf);

        Host.Click(Live("640_1136Charts(Clone)/BtnSetting")); // a new link releases the menu before it
        Host.StepSeconds(1f);
        Assert.Null(Live("640_1136Charts(Clone)"));
        Assert.NotNull(Live("640_1136Setting(Clone)"));

        // Back slides the Setting body out and reloads MajorUI, so two seconds later the start
        // menu is active at alpha 1.
        Host.Click(Live("640_1136Setting(Clone)/SettingBody/BtnBack"));
        Host.StepSeconds(2f);
        Assert.Null(Live("640_1136Setting(Clone)"));
        Assert.True(MajorUIListener.instance.startMenuPanel.gameObject.activeSelf);
        Assert.Equal(1f, MajorUIListener.instance.startMenuPanel.alpha);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TileClickLocksOtherTilesUntilTheTilesHaveSlidOut()
    {
        GameObject start = MajorUIPrefab();
        foreach (string n in new[] { "TileA", "TileB" })
            Button(start, n, typeof(MenuClick), typeof(multyTransformConfig)).GetComponent<MenuClick>().metroPanel = start.GetComponent<UIPanel>();
        MenuScene();
        // Only target points are added here; the tiles slide from where they stand.
        Point(Points(), "TargetPointTileA", new Vector3(-3, 0, 0));
        Point(Points(), "TargetPointTileB", new Vector3(3, 0, 0));
        Host.StepSeconds(1f);
        GameObject a = Live(Start + "TileA"), b = Live(Start + "TileB");

        Host.Click(a);
        Host.Click(b); // refused: A's click holds the lock
        // MenuClick.mClick holds the click in progress and is expected to be null again once the
        // tiles have slid out.
        Assert.Same(a.GetComponent<MenuClick>(), MenuClick.mClick);
        Assert.True(a.GetComponent<UIFadeManager>().isFading);
        Assert.False(b.GetComponent<UIFadeManager>().isFading);
        Host.StepSeconds(1.5f);
        // The third argument is a decimal precision; both tiles reach their targets at x -3 and x
        // 3 even though only A was clicked.
        Assert.Equal(-3f, a.transform.position.x, 3);
        Assert.Equal(3f, b.transform.position.x, 3);
        Assert.Equal(0f, MajorUIListener.instance.startMenuPanel.alpha);
        Assert.Null(MenuClick.mClick);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void OnADoubleSizeScreenMenusLoadFromTheHalfSizeSetAtRateTwo()
    {
        // Twice the 640×1136 size, with no set of its own, so Setting is expected to load under
        // the 640_1136 name at rate 2.
        Host.SetScreen(1280, 2272);
        MajorUIPrefab();
        MenuScene();
        Host.StepSeconds(1f);
        Host.Click(Live(Start + "BtnSetting"));
        Host.StepSeconds(0.5f);
        Assert.NotNull(Live("640_1136Setting(Clone)"));
        Assert.Equal(2, MenuLoader.currentRate);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void OnAScreenWithASetOfItsOwnTheFirstMenuLoadsFromThatSet()
    {
        Host.SetScreen(720, 1280);
        MajorUIPrefab();
        foreach (string m in new[] { "MajorUI", "LOADING", "Mask", "Setting" })
        {
            // Copies each 640_1136 prefab under the 720_1280 path and name, so the loader finds a
            // set matching this screen and its clones carry the 720_1280 name.
            GameObject p = Resources.Load<GameObject>("UI/640_1136UI/640_1136" + m);
            p.name = "720_1280" + m;
            Host.RegisterResource("UI/720_1280UI/720_1280" + m, p);
        }
        MenuScene();
        Host.StepSeconds(1f);
        Assert.NotNull(Live("720_1280MajorUI(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    // ---- the opening and its skip ----
    [Fact]
    public void IntroPlaysAndSkipStartsTheRun()
    {
        StartIntro(0.02f);
        // The camera is expected to be parented to the opening's CameraPoint.
        Assert.Same(Live("OpenScene01(Clone)/CameraPoint").transform, Camera.main.transform.parent);
        GameObject dragon = Live("Dragon"), hero = Clones(characters[0])[1]; // [0] runs on the menu backdrop
        // The dragon starts at DragonPoint, z -5, to three decimals.
        Assert.Equal(-5f, dragon.transform.position.z, 3);
        Assert.True(hero.animation.IsPlaying("idle2"));

        Host.StepSeconds(2.5f); // opani 1 s, mix 0.5 s, the turn 0.5 s, then they run
        Assert.True(hero.animation.IsPlaying("run"));
        // The character turns from 180 degrees to 0 and runs up the z axis, so z passes 1 while
        // the dragon leaves -5.
        Assert.Equal(0f, hero.transform.eulerAngles.y, 1);
        Assert.True(hero.transform.position.z > 1f);
        Assert.True(dragon.transform.position.z > -4f);

        Host.Click(Live("640_1136AnimationSkip(Clone)/BtnSkip"));
        Host.StepSeconds(1f);
        Assert.Equal(new[] { "Main" }, Host.loadedLevels);
        Assert.Null(Live("OpenScene01(Clone)"));
        // After a skip, StartButtonListener.autoStart is expected false, the game active and the
        // start panel at alpha 0.
        Assert.False(StartButtonListener.autoStart);
        Assert.True(GameManager.instance.isGameActive());
        Assert.Equal(0f, MajorUIListener.instance.startMenuPanel.alpha);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void OnlyTheRunnerEnteringTheStartTriggerEndsTheIntro()
    {
        StartIntro(5f);
        Assert.True(Clones(characters[0])[1].transform.position.z > 31f); // the intro's character ran through it
        // Empty: the intro's own character crossing the trigger does not end the intro.
        Assert.Empty(Host.loadedLevels);

        // The Runner is placed at the trigger's position with the player components the trigger is
        // expected to accept.
        Make("Runner", typeof(BoxCollider), typeof(PlayerAnimation), typeof(PlayerController), typeof(PlayerControllerHelper))
            .transform.position = new Vector3(0, 0, 30);
        Host.StepSeconds(0.5f);
        Assert.Equal(new[] { "Main" }, Host.loadedLevels);
        Assert.True(GameManager.instance.isGameActive());
        Assert.Empty(Host.exceptions);
    }

    // ---- character select ----
    [Fact]
    public void SelectingAnUnlockedCharacterAndStartSavesIt()
    {
        OpenCharacterSelect();
        // While the selection is shown, the theme is hidden and Camera.main uses the scene's field
        // of view of 40.
        Assert.Equal(0f, ThemePanelListener.themePanel.alpha);
        Assert.Equal(40f, Camera.main.fieldOfView);
        Assert.Equal("Hero0(Clone)", ShownModel().name);
        Assert.False(NewCharacterSelectionListener.instance.isLocking);

        Host.Click(Live(Select + "BtnNext"));
        Host.StepSeconds(0.2f);
        // BtnNext moves to Hero1, which is locked.
        Assert.Equal("Hero1(Clone)", ShownModel().name);
        Assert.True(NewCharacterSelectionListener.instance.isLocking);
        Host.Click(Live(Select + "BtnLevelUp")); // refused for a locked character: the tip shows
        Host.StepSeconds(0.2f);
        Host.Click(Live(Select + "BtnLevelUp")); // a second tap keeps the one tip longer
        Host.StepSeconds(0.2f);
        // Assert.Single checks that two taps still made only one LockTip clone.
        Assert.Single(Clones(Resources.Load<GameObject>("UI/640_1136UI/640_1136LockTip")));
        Host.StepSeconds(4f);
        Assert.Null(Live("640_1136LockTip(Clone)"));
        Assert.Null(Live("640_1136LEVELUP(Clone)"));
        // The locked character was never saved, so SelectedCharacter still reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCharacter", 0));

        Host.Click(Live(Select + "BtnNext"));
        Host.StepSeconds(0.2f);
        Assert.Equal("Hero2(Clone)", ShownModel().name);
        Assert.False(NewCharacterSelectionListener.instance.isLocking);
        // DataManager takes the selection on each switch to an unlocked hero, but PlayerPrefs only
        // takes it when START is clicked.
        Assert.Equal(2, DataManager.instance.getSelectedCharacter());

        Host.Click(Live(Select + "BtnStart"));
        Host.StepSeconds(1f);
        Assert.NotNull(Live("OpenScene01(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCharacter", 0));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SceneryTurnsOnDragPrevWrapsUnlockAndBackReloadsWithTheSelection()
    {
        OpenCharacterSelect();
        GameObject hero = ShownModel();
        Host.SetTouches(Host.MakeTouch(0, new Vector2(20, 20), TouchPhase.Moved, new Vector2(50, 0))); // outside the touch area
        Host.Step();
        // The touch outside the touch area leaves the model unturned.
        Assert.Equal(0f, hero.transform.eulerAngles.y, 3);
        Host.SetTouches(Host.MakeTouch(0, new Vector2(320, 568), TouchPhase.Moved, new Vector2(50, 0)));
        Host.Step();
        // Clearing the touches stops the next step from reading a drag.
        Host.SetTouches();
        // One moved touch with a 50-pixel horizontal delta leaves eulerAngles.y at 355, a 5-degree
        // turn in the negative direction.
        Assert.Equal(355f, hero.transform.eulerAngles.y, 3);

        Host.Click(Live(Select + "BtnPre")); // from the first to the last
        Host.StepSeconds(0.2f);
        Assert.Equal("Hero2(Clone)", ShownModel().name);
        Assert.Equal(2, DataManager.instance.getSelectedCharacter());
        Host.Click(Live(Select + "BtnPre"));
        Host.StepSeconds(0.2f);
        Assert.True(NewCharacterSelectionListener.instance.isLocking);
        // Hero1 is locked, so the DataManager selection stays at 2.
        Assert.Equal(2, DataManager.instance.getSelectedCharacter());
        PlayerPrefs.SetInt("1Solve", 1); // character 1 bought
        // One step after the purchase key is set, the listener is expected to unlock Hero1 and
        // select it.
        Host.StepSeconds(0.2f);
        Assert.False(NewCharacterSelectionListener.instance.isLocking);
        Assert.Equal(1, DataManager.instance.getSelectedCharacter());

        Host.Click(Live(Select + "BtnBack"));
        // Step(2) advances two frames, so Back is still fading when next and prev are clicked.
        Host.Step(2);
        Host.Click(Live(Select + "BtnNext")); // a switch while Back fades clears the click lock;
        Host.Click(Live(Select + "BtnPre"));
        Host.Step(2);
        Host.Click(Live(Select + "BtnBack")); // a second tap then waits for its own click
        Host.StepSeconds(1.5f);
        // Back reloads Main once, and the new menu's backdrop runs a single clone of the selected
        // Hero1.
        Assert.Equal(new[] { "Main" }, Host.loadedLevels);
        Assert.Null(Live(Select + "BtnBack"));
        Assert.Single(Clones(characters[1])); // the backdrop of the new menu runs the selection
        Assert.Equal(1f, ThemePanelListener.themePanel.alpha);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AnimationButtonChartsOutToItsMenuAndBackReturnsTheSelection()
    {
        OpenCharacterSelect();
        Transform board = Live(Select + "Selection/Board").transform;
        // Hero0 is unlocked, so the level-up button opens its menu instead of the lock tip.
        Host.Click(Live(Select + "BtnLevelUp"));
        Host.StepSeconds(1f);
        // The Board slides from StartPointBoard at y 0 to TargetPointBoard at y -5.
        Assert.Equal(-5f, board.position.y, 3);
        Assert.NotNull(Live("640_1136LEVELUP(Clone)"));
        Assert.Null(Live("640_1136Mask(Clone)"));

        Host.Click(Live("640_1136LEVELUP(Clone)/BtnBack"));
        Host.StepSeconds(1f);
        Assert.Equal(0f, board.position.y, 3);
        Assert.Null(Live("640_1136LEVELUP(Clone)"));
        Assert.NotNull(Live("640_1136Mask(Clone)"));
        Assert.Equal("Hero0(Clone)", ShownModel().name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SwipingTheScrollViewPicksTheCharacterThatStartSaves()
    {
        // the scrolling select view: three panels 4 apart, each rendering its character, and START
        MajorUIPrefab();
        MenuScene();
        // A bare prefab stands in as the opening, which START is expected to instantiate.
        managers.AddComponent<ValidDatas>().startScene = Host.NewPrefab("OpenScene01");
        managers.AddComponent<GAMEHUNGLISTENER>();
        characters = new[] { CharacterPrefab("Hero0"), CharacterPrefab("Hero1"), CharacterPrefab("Hero2") };
        Built<StaticData>("StaticData", sd => { sd.characterPrefab = characters; sd.characterTitle = new[] { "Ann", "Bo", "Cy" }; });
        GameObject view = new GameObject("SelectView");
        // Kept inactive while it is assembled; Unity defers Awake on an inactive object until it
        // is activated, so the view's components wake with every panel and field already set.
        view.SetActive(false);
        var panels = new GameObject[3];
        for (int k = 0; k < 3; k++)
        {
            var info = Comp<CharacterSelcetInfo>(view, "Item" + k);
            panels[k] = info.gameObject;
            // The panels sit 4 apart on x: 0, 4 and 8.
            panels[k].transform.position = new Vector3(4 * k, 0, 0);
            info.nameLabel = Comp<UILabel>(panels[k], "Name");
            info.skillLevelUp = Button(panels[k], "LevelUp");
            info.CharacterPoint = Child(panels[k], "Point");
        }
        view.AddComponent<EasyScrollView>();
        view.AddComponent<CharacterSelectionView>().itemPanels = panels;
        view.AddComponent<itemRenderer>();
        GameObject start = Button(view, "BtnStart", typeof(MenuClick), typeof(GAMEMENUBUTTONLISTENER));
        start.GetComponent<MenuClick>().metroPanel = Comp<UIPanel>(view, "Panel");
        start.GetComponent<GAMEMENUBUTTONLISTENER>().cType = clickType.START;
        view.SetActive(true);

        Host.StepSeconds(0.5f);
        Assert.Equal("Bo", Live("SelectView/Item1/Name").GetComponent<UILabel>().text);
        for (int k = 0; k < 3; k++) // right to left, one slot each; the third stops at the end
        {
            Host.Swipe(new Vector2(500, 500), new Vector2(200, 500));
            Host.StepSeconds(1f);
        }
        // Two slots of 4 to the left bring Item2 to the front; the third swipe is stopped at the
        // end.
        Assert.Equal(-8f, view.transform.position.x, 3);
        Host.Click(start);
        Host.StepSeconds(1f);
        Assert.NotNull(Live("OpenScene01(Clone)"));
        // The centred panel's character, Hero2, is saved on START.
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCharacter", 0));
        Assert.Empty(Host.exceptions);
    }

    // ---- the tutorial, on the run scene of RunTests ----
    RunScene run;

    /// <summary>
    /// Reads whether the game is running; the training lesson and the skip test use it to see
    /// stops.
    /// </summary>
    bool Running { get { return GameManager.instance.isGameActive(); } }

    /// <summary>The run with its training piece (a jump lesson, the exit at its end) and the TrainUI
    /// (the arrows, the skip button, the state tip). endTrainTime: when training last ended, if ever.</summary>
    void TrainScene(string endTrainTime)
    {
        // The run scene with a fadeManager added, on which the training piece and the TrainUI are
        // built.
        run = RunScene.Build();
        run.managers.AddComponent<fadeManager>();
        // A null value removes the key so training is due; a time string records when training
        // last ended.
        if (endTrainTime == null) PlayerPrefs.DeleteKey("EndTrainTime"); else PlayerPrefs.SetString("EndTrainTime", endTrainTime);
        // Barrels on road2 carry an obstaclePointGetter; the training test expects no coins on any
        // piece holding one.
        RunScene.Kid(run.road2.gameObject, "Barrels", Vector3.zero, Quaternion.identity).AddComponent<obstaclePointGetter>();
        run.putter.aInfos[0].canAppearAtObstacleAssembly = false;
        // Probability 1 makes each roll lay coins, and the putter changes state every 2 s.
        run.putter.instantiateProb = 1f;
        run.putter.stateChangeDur = 2f;
        PlatformLink train = RunScene.Piece("TrainRoad", 40);
        // The training piece is 40 long and links on to the normal road.
        train.pLinks = new[] { run.road };
        // Two trigger boxes, 6 wide, 2 high and 1 deep at height 1: the lesson at local z 15 and
        // the exit at z 50.
        foreach (var (type, z) in new[] { (typeof(TrainBoxTrigger_Listener), 15), (typeof(TrainExitPlatformListener), 50) })
        {
            BoxCollider box = Comp<BoxCollider>(train.gameObject, type.Name);
            box.gameObject.AddComponent(type);
            box.transform.localPosition = new Vector3(0, 1, z);
            box.isTrigger = true;
            box.size = new Vector3(6, 2, 1);
        }
        UnityEngine.Object.DestroyImmediate(run.managers.GetComponent<TrainManager>()); // RunScene's wakes with this day's record
        // The new TrainManager sends the start link into the training piece.
        Built<TrainManager>("Train", t => { t.sourceLink = run.start; t.trainGroup = train; });

        GameObject ui = UiPrefab("TrainUI", typeof(UIPanel), typeof(TrainUIManager));
        var tum = ui.GetComponent<TrainUIManager>();
        tum.tipSprite = Comp<UISprite>(ui, "TipText");
        tum.skipButton = Button(ui, "BtnSkip", typeof(TeachSkip_Click));
        InputTip[] tips = new InputTip[4];
        for (int k = 0; k < 4; k++)
        {
            tips[k] = Comp<InputTip>(ui, "Arrow" + k, typeof(UISprite));
            tips[k].fromTransform = Child(ui, "ArrowFrom" + k).transform;
        }
        // The arrows are assigned in order: up, down, left, right.
        tum.tipUp = tips[0]; tum.tipDown = tips[1]; tum.tipLeft = tips[2]; tum.tipRight = tips[3];
        // The state tip carries its own sprite, transform config and TrainStateManager.
        Child(ui, "StateTip", typeof(UISprite), typeof(multyTransformConfig), typeof(TrainStateManager));
    }

    [Fact]
    public void TrainingLessonWaitsForTheAskedSwipeAndItsEndIsKeptForADay()
    {
        TrainScene(null);
        run.Go();
        Assert.True(Running);
        Assert.NotNull(Live("640_1136TrainUI(Clone)"));
        // Player input is off while training runs and is expected back on once it ends.
        Assert.False(InputController.instance.enabled);
        // Steps up to 300 frames until the lesson box stops the run.
        for (int k = 0; k < 300 && Running; k++) Host.Step();
        Assert.False(Running); // the jump lesson stopped the run
        Assert.Equal("Jump", TrainUIManager.instance.playerInputEvent);
        float z = run.runner.transform.position.z;

        Host.Swipe(new Vector2(300, 700), new Vector2(300, 400)); // a slide is not the asked swipe
        Host.StepSeconds(0.5f);
        Assert.False(Running);
        // A wrong swipe does not move the runner.
        Assert.Equal(z, run.runner.transform.position.z, 3);
        // An upward swipe is the asked jump.
        Host.Swipe(new Vector2(300, 400), new Vector2(300, 700));
        Host.StepSeconds(0.3f);
        Assert.True(Running);
        Assert.True(run.runner.transform.position.y > 0.5f); // and the runner jumps
        // The end time is kept only at the exit, not after the lesson.
        Assert.False(PlayerPrefs.HasKey("EndTrainTime"));

        Host.StepSeconds(5f); // on to the exit, its tip, the end
        Assert.True(PlayerPrefs.HasKey("EndTrainTime"));
        Assert.Null(Live("640_1136TrainUI(Clone)"));
        Assert.NotNull(Live("640_1136BattleProp(Clone)"));
        Assert.True(InputController.instance.enabled);
        Assert.True(Built<TrainManager>("NextRun", t => t.sourceLink = run.start).hasTrained); // the next start within the day skips it

        // The exit started normal placement: coins laid ahead, none on the pieces holding an
        // obstacle assembly (the award forbids it), and the runner collects those in its lane.
        Host.StepSeconds(1f);
        var coins = (CoinObject[])UnityEngine.Object.FindObjectsOfType(typeof(CoinObject));
        Assert.NotEmpty(coins);
        // Every coin laid is ahead of the runner.
        Assert.All(coins, c => Assert.True(c.transform.position.z > run.runner.transform.position.z));
        Host.StepSeconds(5f);
        foreach (PlatformLink piece in PlatformLink.linkList)
            if (piece.GetComponentInChildren<obstaclePointGetter>())
                Assert.Empty(piece.leftCoinList.Concat(piece.middleCoinList).Concat(piece.rightCoinList));
        Host.StepSeconds(25f);
        // After 25 more seconds the runner is expected to have collected coins in its lane.
        Assert.True(DataManager.instance.getLevelCoins() > 0);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void CoinPutterLaysNoMoreOnceTheSceneHoldsMaxInsceneCoin()
    {
        run = RunScene.Build();
        run.putter.instantiateProb = 1f;
        run.putter.stateChangeDur = 1f;
        // A cap of 5 coins in the scene.
        run.putter.maxInsceneCoin = 5;
        run.Go();
        // Starts the putter's rolls, which begin laying at once.
        run.putter.StartAIInvoke();
        Host.StepSeconds(1.5f); // the first roll lays until the next one
        int laid = UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)).Length;
        Assert.True(laid >= 5, "laid " + laid);
        Host.StepSeconds(3f); // the next rolls find the cap reached: those coins' pieces are still ahead
        // The coin count is unchanged while the cap holds.
        Assert.Equal(laid, UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)).Length);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SkipEndsTrainingAndTheRunGoesOnPastTheLessons()
    {
        TrainScene(DateTime.Now.AddHours(-25).ToString()); // ended more than a day ago: shown again
        run.Go();
        // The skip closes the TrainUI, brings in BattleProp and turns input back on.
        Host.Click(Live("640_1136TrainUI(Clone)/BtnSkip"));
        Host.StepSeconds(1f);
        Assert.Null(Live("640_1136TrainUI(Clone)"));
        Assert.NotNull(Live("640_1136BattleProp(Clone)"));
        Assert.True(InputController.instance.enabled);
        for (int k = 0; k < 300; k++) { Host.Step(); Assert.True(Running); } // the lesson box no longer stops it
        Assert.True(run.runner.transform.position.z > 110f); // past the exit, which keeps the end
        // The stored end time is read back with Convert.ToDateTime and tested against a minute ago
        // through LoginAwardList.OverTime, which is expected to hold after the skip.
        Assert.True(LoginAwardList.OverTime(Convert.ToDateTime(PlayerPrefs.GetString("EndTrainTime")), DateTime.Now.AddMinutes(-1)));
        Assert.Empty(Host.exceptions);
    }
}
