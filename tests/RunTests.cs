using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The level of a run as the scene holds it: the managers, the camera rig, a start platform with
/// DNStart streaming two track-piece prefabs, the dragon, the coin putter and the runner. Build()
/// loads it as the game loads the level for a run; the run starts by itself on the next frames
/// (StartButtonListener.autoStart -> delayCallMenu.ContinueGame); Go() steps past the camera intro.
/// Other test files may use it (RunScene.Build(), RunScene.Piece(...), fields set before the first step).
/// </summary>
public class RunScene
{
    public GameObject runner, camera, managers;
    public PlayerController pc;
    public PlayerControllerHelper helper;
    public PlatformLink start, road, road2;
    public ThreeLine_CoinPut putter;
    readonly List<GameObject> made = new List<GameObject>();

    GameObject Obj(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        made.Add(go);
        return go;
    }

    public static GameObject Kid(GameObject parent, string name, Vector3 local, Quaternion rot)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = local;
        go.transform.localRotation = rot;
        return go;
    }

    /// <summary>Walk point heading along dir: its up is the heading, its forward the ground normal.</summary>
    public static Quaternion Heading(Vector3 dir) { return Quaternion.LookRotation(Vector3.up, dir); }

    /// <summary>A straight piece along +z on layer Protect: walk points every step, the entrance
    /// at the start, one exit at the end (turned 180 degrees about z, as TeamListener makes it).
    /// Components in first are added before the PlatformLink.</summary>
    public static PlatformLink Track(GameObject go, int points, float step = 1.5f, params Type[] first)
    {
        float length = (points - 1) * step;
        go.layer = LayerMask.NameToLayer("Protect");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(6f, 1f, length);
        box.center = new Vector3(0f, -0.5f, length / 2f);
        foreach (Type t in first) go.AddComponent(t);
        PlatformLink link = go.AddComponent<PlatformLink>();
        link.pointStep = step;
        link.entrance = Kid(go, "entrance", Vector3.zero, Quaternion.identity).transform;
        for (int i = 0; i < points; i++)
            link.walkGuidarPoints.Add(Kid(go, "walkGuidar" + i, new Vector3(0f, 0f, i * step), Heading(Vector3.forward)).transform);
        link.exits = new[] { Kid(go, "exit", new Vector3(0f, 0f, length), Quaternion.Euler(0f, 0f, 180f)).transform };
        return link;
    }

    /// <summary>A track-piece prefab (not in the scene) of the given points.</summary>
    public static PlatformLink Piece(string name, int points, params Type[] first) { return Track(Host.NewPrefab(name), points, 1.5f, first); }

    /// <summary>The level is loaded as the game loads it for a run (GameStartTrigger.Skip, TotalScore's
    /// "again"): autoStart set, the statics cleared by InitAllStaticMembers, level 0 loaded. Its
    /// objects are in place on return; their Start runs on the next step.</summary>
    public static RunScene Build(int startPoints = 40, int piecePoints = 20)
    {
        RunScene s = new RunScene();
        // The tutorial was finished within the day, so TrainManager goes straight to the run.
        PlayerPrefs.SetString("EndTrainTime", DateTime.Now.ToString());
        delayCallMenu.overrideWithLoading = false; // the menu was shown before
        foreach (string m in new[] { "MajorUI", "BattleProp", "GameOver" })
            Host.RegisterResource("UI/640_1136UI/640_1136" + m, Host.NewPrefab("640_1136" + m));
        Host.RegisterScene("Level", () => s.Populate(startPoints, piecePoints));
        new GameObject("Opening", typeof(GameManager), typeof(NGUIDelloc));
        StartButtonListener.autoStart = true;
        GameManager.instance.InitAllStaticMembers();
        Host.Step();
        return s;
    }


    void Populate(int startPoints, int piecePoints)
    {
        RunScene s = this;
        s.road = Piece("Road", piecePoints);
        s.road2 = Piece("Road2", piecePoints);
        s.road.pLinks = new[] { s.road2 };
        s.road2.pLinks = new[] { s.road };
        s.start = Track(s.Obj("StartRoad"), startPoints);
        s.start.gameObject.AddComponent<DNStart>();
        s.start.pLinks = new[] { s.road };

        s.managers = s.Obj("Managers", typeof(GameManager), typeof(DataManager), typeof(MissionManager), typeof(ValidDatas),
            typeof(GAMEHUNGLISTENER), typeof(AudioManager), typeof(Example), typeof(LevelTeamManager), typeof(TeamManager),
            typeof(BossListener), typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(NGUIDelloc), typeof(RUNNNERACHIEVEMENTS),
            typeof(BeingHitEffect), typeof(MonoRecordListener), typeof(TrainManager), typeof(InputController), typeof(InputManager));
        s.managers.GetComponent<AudioManager>().effectClips = new AudioClip[Enum.GetValues(typeof(SoundEffects)).Length];
        s.managers.GetComponent<Example>().levelName = "Run";
        s.managers.GetComponent<RUNNNERACHIEVEMENTS>().raSetments = new runnerAchiveSetment[0];
        LevelTeamManager ltm = s.managers.GetComponent<LevelTeamManager>();
        ltm.ltInfos = new levelTeamInfo[0];
        ltm.pInfos = new probablityInfo[0];
        ltm.levelStartTeams = new TextAsset[0];
        s.managers.GetComponent<BossListener>().bInfos = new BossInfo[0];
        GameObject puff = Host.NewPrefab("StuckPuff");
        Kid(puff, "ps", Vector3.zero, Quaternion.identity).AddComponent<ParticleSystem>();
        s.managers.GetComponent<ValidDatas>().stuckPuff = puff;
        TrainManager train = s.managers.GetComponent<TrainManager>();
        train.sourceLink = s.start;
        train.trainGroup = s.road;
        InputController input = s.managers.GetComponent<InputController>();
        input.swipeToMoveHorizontally = true;
        input.enabled = false;

        GameObject menu = s.Obj("StartMenu", typeof(delayCallMenu));
        GameObject button = Kid(menu, "StartButton", Vector3.zero, Quaternion.identity);
        button.AddComponent<BoxCollider>();
        button.AddComponent<StartButtonListener>().metroPanel = menu.AddComponent<UIPanel>();

        // The camera rig: its root plays the ready and go clips while the helper point leads the camera in.
        GameObject rig = s.Obj("CameraRig", typeof(Animation));
        CameraControllerHelper cch = Kid(rig, "CameraHelper", new Vector3(0f, 5f, 3f), Quaternion.Euler(100f, 0f, 0f)).AddComponent<CameraControllerHelper>();
        cch.gameObject.AddComponent<AudioSource>();
        cch.offDistance = 8f;
        cch.readyClip = new AnimationClip { name = "ready", length = 0.5f };
        cch.goClip = new AnimationClip { name = "go", length = 1.5f };
        s.camera = Kid(rig, "Main Camera", new Vector3(0f, 4f, -6f), Quaternion.identity);
        s.camera.tag = "MainCamera";
        s.camera.AddComponent<Camera>();
        s.camera.AddComponent<CameraController>();
        s.camera.AddComponent<AnimationCameraListener>().cameraPoint = Kid(rig, "CameraPoint", new Vector3(0f, 4f, -8f), Quaternion.identity).transform;

        s.runner = s.Obj("Player");
        s.runner.layer = LayerMask.NameToLayer("Player");
        s.runner.transform.position = new Vector3(0f, 0f, 3f);
        BoxCollider body = s.runner.AddComponent<BoxCollider>();
        body.size = new Vector3(1f, 2f, 1f);
        body.center = new Vector3(0f, 1f, 0f);
        s.runner.AddComponent<Animation>();
        foreach (Type t in new[] { typeof(PlayerAnimation), typeof(PlayerController), typeof(PlayerControllerHelper), typeof(CharacterReliveListener),
                 typeof(PlayerPowerUpListener), typeof(SmoothJump), typeof(CharacterConfig) })
            s.runner.AddComponent(t);
        s.runner.GetComponent<CharacterConfig>().cpConfigs = new[] { new CameraPointsConfig() };
        Kid(s.runner, "CAMERA001", new Vector3(0f, 3f, -5f), Quaternion.identity);
        s.pc = s.runner.GetComponent<PlayerController>();
        s.helper = s.runner.GetComponent<PlayerControllerHelper>();
        s.helper.hmSettings = new HormoveSettings[0];

        s.Obj("Dragon", typeof(DragonAutoMove)).transform.position = new Vector3(0f, 1f, 0.5f);
        s.putter = s.Obj("CoinPutter", typeof(ThreeLine_CoinPut)).GetComponent<ThreeLine_CoinPut>();
        s.putter.transform.position = new Vector3(0f, 1f, 1f);
        GameObject coin = Host.NewPrefab("Coin");
        coin.AddComponent<BoxCollider>().isTrigger = true;
        coin.AddComponent<CoinObject>();
        s.putter.aInfos = new[] { new sceneAwardInfo { award = coin } };
        foreach (GameObject go in s.made) go.SetActive(true);
    }

    /// <summary>Steps through the start and the camera's go clip, until the runner runs on its own.</summary>
    public void Go(float seconds = 2f) { Host.StepSeconds(seconds); }
}

/// <summary>The run starts, the runner follows the walk points, changes lane, jumps, slides, turns; pieces link on.</summary>
public class RunTests : TestWorld
{
    [Fact]
    public void TheRunStartsFollowsTheTrackAndObeysSwipes()
    {
        RunScene s = RunScene.Build();
        s.Go();
        Assert.True(GameManager.instance.isGameActive());
        Vector3 a = s.runner.transform.position;
        Host.StepSeconds(1f);
        Vector3 b = s.runner.transform.position;
        // On the walk points of the middle lane, heading along them.
        Assert.True(b.z > a.z + 10f, a + " -> " + b);
        Assert.Equal(0f, b.x, 3);
        Assert.Equal(0f, b.y, 3);
        Assert.True(DataManager.instance.getDistance() > 20, "distance " + DataManager.instance.getDistance());
        Assert.InRange(s.camera.transform.position.z, b.z - 10f, b.z);

        Host.Swipe(new Vector2(300, 500), new Vector2(500, 500));
        Host.StepSeconds(0.5f);
        Assert.Equal(s.helper.MaxRange, s.runner.transform.position.x, 3);

        Host.Swipe(new Vector2(300, 500), new Vector2(300, 700));
        float top = 0f;
        for (int i = 0; i < 60; i++) { Host.Step(); top = Mathf.Max(top, s.runner.transform.position.y); }
        Assert.InRange(top, 1.5f, s.pc.jumpHeight + 0.01f);
        Assert.Equal(0f, s.runner.transform.position.y, 3);
        Assert.Equal(1, DataManager.instance.JumpTime);
        Assert.Contains("GA.StartLevel(Run)", Umeng.UmengLog.sent);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ACornerTurnsTheRunnerAndTheNextPieceLinksOnAlongIt()
    {
        RunScene s = RunScene.Build(20);
        PlatformLink turn = RunScene.Piece("TurnRoad", 10, typeof(TurnTrigger));
        for (int i = 0; i < 10; i++)
            turn.rightTurnPoints.Add(RunScene.Kid(turn.gameObject, "right" + i, new Vector3(3f + i * 1.5f, 0f, 16.5f), RunScene.Heading(Vector3.right)).transform);
        turn.exits[0].localPosition = new Vector3(16.5f, 0f, 16.5f);
        turn.exits[0].localRotation = Quaternion.LookRotation(Vector3.right, Vector3.down);
        turn.pLinks = new[] { s.road };
        s.start.pLinks = new[] { turn };
        // In the corner the speed is capped to turnSpeed, after it FixSpeed sets maxSpeed.
        bool capped = false;
        for (int i = 0; i < 210; i++) { Host.Step(); capped |= s.helper.maxForwardSpeed == s.helper.turnSpeed; }
        Assert.True(capped);
        Vector3 p = s.runner.transform.position;
        Assert.True(Vector3.Angle(s.runner.transform.forward, Vector3.right) < 1f, s.runner.transform.forward.ToString());
        Assert.True(p.x > 20f && Mathf.Abs(p.z - 45f) < 0.01f, p.ToString());
        Assert.Equal(s.helper.maxSpeed, s.helper.maxForwardSpeed);
        // Pieces left behind go after platRemoveDelay; the track ahead stays within platMaxCount (+1 waiting).
        Host.StepSeconds(ValidDatas.instance.platRemoveDelay);
        Assert.False(s.start);
        Assert.InRange(PlatformLink.linkList.Count, 10, 11);
        // The pieces beyond the corner head along it, each entrance on the exit before it.
        PlatformLink next = s.helper.CurrentPlatform;
        Assert.StartsWith("Road", next.name);
        Assert.True(Vector3.Angle(next.transform.forward, Vector3.right) < 0.01f);
        Assert.True(Vector3.Distance(next.exitLinks[0].walkGuidarPoints[0].position, next.walkGuidarPoints[next.walkGuidarPoints.Count - 1].position) < 0.01f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AtATubeForkTheRunnerWaitsForASteerBeyondTurnAngleThenTakesThatBranch()
    {
        RunScene s = RunScene.Build(20);
        s.helper.turnAngle = 1f;
        PlatformLink fork = RunScene.Piece("Fork", 10, typeof(TubeForkListener));
        fork.autoLinkNext = false;
        TubeForkListener tfl = fork.GetComponent<TubeForkListener>();
        tfl.leftCollider = RunScene.Kid(fork.gameObject, "left", new Vector3(-3f, 1f, 19.5f), Quaternion.identity).AddComponent<BoxCollider>();
        tfl.rightCollider = RunScene.Kid(fork.gameObject, "right", new Vector3(3f, 1f, 19.5f), Quaternion.identity).AddComponent<BoxCollider>();
        for (int i = 1; i <= 8; i++)
        {
            float x = 3f * Mathf.Sin(Mathf.PI * i / 8f), at = 13.5f + 1.5f * i;
            fork.leftTurnPoints.Add(RunScene.Kid(fork.gameObject, "l" + i, new Vector3(-x, 0f, at), RunScene.Heading(Vector3.forward)).transform);
            fork.rightTurnPoints.Add(RunScene.Kid(fork.gameObject, "r" + i, new Vector3(x, 0f, at), RunScene.Heading(Vector3.forward)).transform);
        }
        fork.exits[0].localPosition = new Vector3(0f, 0f, 25.5f);
        fork.pLinks = new[] { s.road };
        s.start.pLinks = new[] { fork };
        Host.StepSeconds(4f);
        // Running in the middle lane it stops at the end of the common part: no branch within ±turnAngle.
        float z = s.runner.transform.position.z;
        Assert.Equal(28.5f + 13.5f, z, 1);
        Host.StepSeconds(0.5f);
        Assert.Equal(z, s.runner.transform.position.z, 3);
        Host.Swipe(new Vector2(500, 500), new Vector2(300, 500));
        float minX = 0f;
        for (int i = 0; i < 50; i++) { Host.Step(); minX = Mathf.Min(minX, s.runner.transform.position.x); }
        // Through the left branch (3 out) in the left lane.
        Assert.True(minX < -s.helper.MaxRange - 2.5f, "min x " + minX);
        tfl = s.start.exitLinks[0].GetComponent<TubeForkListener>();
        Assert.True(tfl.leftCollider.enabled && !tfl.rightCollider.enabled);
        Assert.StartsWith("Road", s.helper.CurrentPlatform.name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ABranchLeftAtAForkLaysNoPieceAndGoesAfterTheRemoveDelay()
    {
        RunScene s = RunScene.Build(20);
        // The start forks (its second exit heads right) into two Roads, which wait to lay a Road2
        // until the start road is gone; each Road marks a relive point on the piece behind it.
        s.start.exits = new[] { s.start.exits[0], RunScene.Kid(s.start.gameObject, "exit1", new Vector3(0f, 0f, 28.5f), Quaternion.LookRotation(Vector3.right, Vector3.down)).transform };
        s.road.pLinks = new[] { s.road2 };
        s.road2.refferName = "StartRoad";
        s.road2.InSceneMaxQuality = 1;
        RunScene.Kid(s.road.gameObject, "relive", new Vector3(0f, 0f, 4.5f), Quaternion.identity).AddComponent<RelivePointGetter>();
        Host.Step(2);
        PlatformLink branch = s.start.exitLinks[1];
        for (int i = 0; i < 500 && s.helper.CurrentPlatform == s.start; i++) Host.Step();
        Host.Step(5);
        // The branch left behind lays no piece, and goes after platRemoveDelay.
        Assert.NotNull(s.helper.CurrentPlatform.exitLinks[0]);
        Assert.Null(branch.exitLinks[0]);
        Host.StepSeconds(ValidDatas.instance.platRemoveDelay + 0.5f);
        Assert.False(branch);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ATeamPieceStreamsTheLevelTeamsPiecesInOrder()
    {
        foreach (string n in new[] { "PieceA", "PieceB" })
            Host.RegisterResource("STONEROAD_TEAM/" + n, RunScene.Piece(n, 6).gameObject);
        GameObject team = Host.NewPrefab("TEAM");
        team.AddComponent<TeamListener>();
        Host.RegisterResource("STONEROAD_TEAM/TEAM", team);
        RunScene s = RunScene.Build(20);
        s.start.pLinks = new[] { team.GetComponent<PlatformLink>() };
        // The level's team lists: one of level 0 naming the two pieces.
        LevelTeamManager ltm = LevelTeamManager.instance;
        ltm.ltInfos = new[] { new levelTeamInfo { level = 0, tAssets = new[] { new TextAsset("PieceA\r\nPieceB") } } };
        // A later lap: the beginner road (and its boss) is behind.
        ltm.noviceRoadFinish = true;
        Host.StepSeconds(0.5f);
        var names = new List<string>();
        for (PlatformLink l = s.start.exitLinks[0]; l && names.Count < 6; l = l.exitLinks.Length > 0 ? l.exitLinks[0] : null)
        {
            names.Add(l.name);
            PlatformLink n = l.exitLinks.Length > 0 ? l.exitLinks[0] : null;
            if (n) Assert.True(Vector3.Distance(n.walkGuidarPoints[0].position, l.walkGuidarPoints[l.walkGuidarPoints.Count - 1].position) < 0.01f, l.name + " -> " + n.name);
        }
        Assert.Equal(new[] { "TEAM(Clone)", "PieceA(Clone)", "PieceB(Clone)", "TEAM(Clone)", "PieceA(Clone)", "PieceB(Clone)" }, names);
        Host.StepSeconds(3f);
        Assert.Equal("PieceB(Clone)", s.helper.CurrentPlatform.name);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SwipesSlideAndATooShortSwipeIsIgnored_TiltChangesLanesWithHysteresis()
    {
        RunScene s = RunScene.Build();
        s.Go();
        BoxCollider body = (BoxCollider)s.runner.collider;
        Host.Swipe(new Vector2(300, 500), new Vector2(330, 500));
        Host.StepSeconds(0.5f);
        Assert.Equal(0f, s.runner.transform.position.x, 3);
        Host.Swipe(new Vector2(300, 700), new Vector2(300, 500));
        Assert.True(s.pc.IsSliding);
        Assert.Equal(1f, body.size.y, 3);
        Assert.Equal(0.5f, body.center.y, 3);
        Host.StepSeconds(s.pc.slideDuration);
        Assert.False(s.pc.IsSliding);
        Assert.Equal(2f, body.size.y, 3);

        InputController.instance.swipeToMoveHorizontally = false;
        Host.SetAcceleration(new Vector3(-0.3f, 0f, 0f));
        Host.StepSeconds(0.5f);
        Assert.Equal(-s.helper.MaxRange, s.runner.transform.position.x, 2);
        Host.SetAcceleration(new Vector3(-0.2f, 0f, 0f));
        Host.StepSeconds(0.5f);
        Assert.Equal(SlotPosition.Left, s.pc.getCurrentSlotPosition());
        Host.SetAcceleration(new Vector3(-0.1f, 0f, 0f));
        Host.StepSeconds(0.5f);
        Assert.Equal(0f, s.runner.transform.position.x, 2);
        Assert.Empty(Host.exceptions);
    }
}
