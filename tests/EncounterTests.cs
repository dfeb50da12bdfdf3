/*
 * Each test first builds a run scene with BuildRun, from objects kept inactive until Wake
 * activates them together. It then adds its encounter's pieces, starts the run through the start
 * button, drives frames with Host.Step, Host.StepSeconds or Until, and asserts on positions,
 * singletons and PlayerPrefs. Pieces hung on the runner or the start track are added after
 * BuildRun and before StartRun. Prefab pieces passed as next are built before BuildRun, because
 * Track wires its exit when it is made. The managers, runner and track fields hold the current
 * scene for those later steps, and every test ends with Clean, which fails on any exception the
 * host caught.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The boss fight, the dragon chaser, vehicles and the wall ride, camera and effects,
/// each run in the scene of a run built as the host would, started by the start button.
/// </summary>
public class EncounterTests : TestWorld
{
    /// <summary>
    /// Covers private fields, static or per instance, for the reflection reads in Riders and
    /// FadingLabels.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    /// <summary>
    /// Set by BuildRun: the object that carries every manager component, and the runner.
    /// BuildBossRun adds more managers to the first, and tests read components off both.
    /// </summary>
    GameObject managers, runner;
    /// <summary>
    /// The start track BuildRun makes. Zones and ramps become its children, so their world z values
    /// lie along its +z line.
    /// </summary>
    PlatformLink track;
    /// <summary>
    /// Objects Obj has made that are still inactive and waiting for Wake.
    /// </summary>
    readonly List<GameObject> sleeping = new List<GameObject>();

    /// <summary>
    /// Read fresh on each use, so it follows the live helper singleton, which during the tube ride
    /// is the car's CarControllerHelper.
    /// </summary>
    PlayerControllerHelper Helper { get { return PlayerControllerHelper.instance; } }

    /// <summary>
    /// A clip with only its name and length set.
    /// </summary>
    static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

    /// <summary>
    /// Makes a named child and returns the component added to it. Assigning parent keeps the world
    /// position, so localPosition is zeroed afterwards to put the child on the parent's origin.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go.AddComponent<T>();
    }

    /// <summary>A scene object built whole before it wakes (Wake), as a loaded scene's objects are.</summary>
    GameObject Obj(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Deactivated before any component is added, so every component and every field set on it
        // is in place before the object wakes.
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        sleeping.Add(go);
        return go;
    }

    /// <summary>
    /// Activates the waiting objects in the order Obj made them (for BuildRun: managers, blood HUD,
    /// runner, dragon, camera rig, start button). It then empties the list, so a later Wake leaves
    /// them alone.
    /// </summary>
    void Wake()
    {
        foreach (GameObject go in sleeping) go.SetActive(true);
        sleeping.Clear();
    }

    /// <summary>A straight track piece along +z: walk points every pointStep over a ground box; next links on at its end.</summary>
    static PlatformLink Track(string name, int points, bool prefab = false, PlatformLink next = null)
    {
        // A prefab piece is a template, and its instances carry "(Clone)" in their names, which is
        // what the tests look for.
        GameObject go = prefab ? Host.NewPrefab(name) : new GameObject(name);
        PlatformLink link = go.AddComponent<PlatformLink>();
        // No exits unless next is given below.
        link.exits = new Transform[0];
        for (int i = 0; i < points; i++)
        {
            Transform p = Part<Transform>(go, "walkGuidar" + i);
            // Walk point i sits at z = i * pointStep; with 3 points and step s, that is 0, s and
            // 2s.
            p.position = new Vector3(0, 0, i * link.pointStep);
            // Each walk point's forward axis points up and its up axis along +z.
            p.rotation = Quaternion.LookRotation(Vector3.up, Vector3.forward);
            link.walkGuidarPoints.Add(p);
        }
        BoxCollider ground = Part<BoxCollider>(go, "ground");
        ground.gameObject.layer = LayerMask.NameToLayer("Protect");
        // The ground is 10 wide and 1 thick with its top at y 0, and reaches half a step past the
        // first and last walk points. With 3 points and step s, it is 3s long, centred at z s, so
        // it spans -s/2 to 2.5s.
        ground.size = new Vector3(10, 1, points * link.pointStep);
        ground.transform.position = new Vector3(0, -0.5f, (points - 1) * link.pointStep / 2);
        link.entrance = Part<Transform>(go, "entrance");
        if (next)
        {
            Transform exit = Part<Transform>(go, "exit");
            // The exit sits one step past the last walk point, where the next piece joins.
            exit.position = new Vector3(0, 0, points * link.pointStep);
            exit.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.down);
            link.exits = new[] { exit };
            // A single exit paired with the single next link.
            link.pLinks = new[] { next };
        }
        return link;
    }

    static T Zone<T>(PlatformLink link, float z) where T : Component
    {
        // The trigger is 10 wide, 4 high and 1 deep, centred at y 1 (so spanning y -1 to 3) at the
        // given z. It is named after the component type, and the component goes on the box's own
        // object.
        BoxCollider box = Part<BoxCollider>(link.gameObject, typeof(T).Name);
        box.transform.position = new Vector3(0, 1, z);
        box.size = new Vector3(10, 4, 1);
        box.isTrigger = true;
        return box.gameObject.AddComponent<T>();
    }

    static GameObject Effect(string name, float duration)
    {
        // A prefab with a one-shot particle system lasting duration seconds.
        GameObject fx = Host.NewPrefab(name);
        ParticleSystem ps = fx.AddComponent<ParticleSystem>();
        ps.duration = duration; ps.loop = false;
        return fx;
    }

    /// <summary>
    /// The run scene as after a restart: managers, blood HUD, runner, dragon, camera rig, start
    /// button; the runner stands on a straight track (next links on at its end).
    /// </summary>
    void BuildRun(int trackPoints = 60, PlatformLink next = null)
    {
        PlayerPrefs.SetString("EndTrainTime", DateTime.Now.ToString());   // trained today: no tutorial
        // Makes each of these UI prefabs only when Resources has none at that path yet, as when
        // BuildBossRun has already made BattleProp with its wave button.
        foreach (string m in new[] { "MajorUI", "BattleProp", "BossTip", "GameOver" })
            if (!Resources.Load<GameObject>("UI/640_1136UI/640_1136" + m)) UiPrefab(m);
        track = Track("START_PLAT", trackPoints, false, next);
        track.gameObject.AddComponent<DNStart>();

        managers = Obj("GameManager", typeof(GameManager), typeof(DataManager), typeof(AudioManager), typeof(ValidDatas), typeof(MenuLoader),
            typeof(MissionManager), typeof(InputController), typeof(InputManager), typeof(Example), typeof(LevelTeamManager), typeof(TeamManager),
            typeof(ThreeLine_CoinPut), typeof(RUNNNERACHIEVEMENTS), typeof(PlayingCameraAdjust), typeof(GAMEHUNGLISTENER), typeof(BossListener), typeof(TrainManager));
        // One clip slot, all null, per SoundEffects value, so indexing by any sound effect stays
        // in range.
        managers.GetComponent<AudioManager>().effectClips = new AudioClip[Enum.GetValues(typeof(SoundEffects)).Length];
        ValidDatas vd = managers.GetComponent<ValidDatas>();
        // The stuck puff and water wake effects; the fish boss test looks for the wake by its
        // clone name.
        vd.stuckPuff = Effect("puff", 0.3f);
        vd.waterWake = Effect("wake", 1f);
        // InputController is present but disabled; tests still set swipeToMoveHorizontally on it.
        managers.GetComponent<InputController>().enabled = false;
        // Empty achievement and boss lists; BuildBossRun replaces bInfos with its single boss.
        managers.GetComponent<RUNNNERACHIEVEMENTS>().raSetments = new runnerAchiveSetment[0];
        managers.GetComponent<BossListener>().bInfos = new BossInfo[0];
        // The train manager's source link is the start track.
        managers.GetComponent<TrainManager>().sourceLink = track;

        // Blood HUD: a panel with a sprite and its own UI camera.
        BloodListener blood = Obj("Blood", typeof(UIPanel), typeof(BloodListener)).GetComponent<BloodListener>();
        blood.bloodSprite = Part<UISprite>(blood.gameObject, "sprite");
        blood.bloodSprite.gameObject.AddComponent<multyTransformConfig>();
        blood.uiCam = Part<Camera>(blood.gameObject, "uiCam");

        runner = Obj("Runner", typeof(BoxCollider), typeof(Animation), typeof(BodyPartTransforms), typeof(PlayerController), typeof(PlayerControllerHelper),
            typeof(PlayerAnimation), typeof(CharacterReliveListener), typeof(CharacterLifeListener), typeof(PlayerPowerUpListener),
            typeof(BoounceRollListener), typeof(weaponTaker), typeof(BeingHitEffect));
        BoxCollider body = runner.GetComponent<BoxCollider>();
        // A 1 x 2 x 1 body reaching from the feet at y 0 up to y 2.
        body.size = new Vector3(1, 2, 1);
        body.center = new Vector3(0, 1, 0);
        // The attack clip is 0.2 s long; every other clip is 0.5 s.
        foreach (string c in new[] { "run", "jump", "slide", "attack", "idle", "drive_move", "death", "death_pit" })
            runner.animation.AddClip(Clip(c, c == "attack" ? 0.2f : 0.5f), c);
        BodyPartTransforms bp = runner.GetComponent<BodyPartTransforms>();
        // Every body part point is an empty child at the runner's origin; the wall ride test reads
        // the roll of Hips.
        bp.Hips = Part<Transform>(runner, "Hips"); bp.Foot = Part<Transform>(runner, "Foot");
        bp.WingPoint = Part<Transform>(runner, "wing"); bp.wing = bp.WingPoint.gameObject;
        bp.takePlaneCameraPoint = Part<Transform>(runner, "takePlaneCameraPoint");
        bp.planeSpeedUpPoint = Part<Transform>(runner, "planeSpeedUpPoint");
        bp.flyOnCameraPoint = Part<Transform>(runner, "flyOnCameraPoint");
        runner.GetComponent<PlayerControllerHelper>().hmSettings = new HormoveSettings[0];
        runner.GetComponent<PlayerControllerHelper>().tripSpeed = 0.15f;
        weaponTaker wt = runner.GetComponent<weaponTaker>();
        wt.handTransform = Part<Transform>(runner, "hand");
        // The sword and slash prefabs; the effects test swaps the slash for its own prefab through
        // weaponTaker.instance.
        wt.weaponPref = Host.NewPrefab("sword");
        wt.effectPrefab = Effect("slash", 0.3f);
        // The runner starts at z 9.3; the dragon below starts at z -3, 12.3 behind it.
        runner.transform.position = new Vector3(0, 0, 9.3f);

        GameObject dragon = Obj("Dragon", typeof(BoxCollider), typeof(DragonAutoMove));
        dragon.transform.position = new Vector3(0, 0.5f, -3);
        dragon.GetComponent<BoxCollider>().isTrigger = true;
        dragon.GetComponent<DragonAutoMove>().speed = 0.3f;

        // Rig, then the Shaker child, then Main Camera 3 up and 5 back under the shaker;
        // Camera002Listener sits on a SpeedUpPoint sibling of the camera.
        GameObject rig = Obj("CameraRig", typeof(CameraController), typeof(CharacterConfig));
        rig.GetComponent<CharacterConfig>().cpConfigs = new CameraPointsConfig[0];
        CameraHorShake shaker = Part<CameraHorShake>(rig, "Shaker");
        Camera cam = Part<Camera>(shaker.gameObject, "Main Camera");
        // The tag Camera.main looks up.
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 3, -5);
        cam.gameObject.AddComponent<Camera004Listener>();
        Part<Camera002Listener>(shaker.gameObject, "SpeedUpPoint");

        GameObject start = Obj("StartButton", typeof(BoxCollider), typeof(delayCallMenu), typeof(UIPanel), typeof(StartButtonListener));
        start.GetComponent<StartButtonListener>().metroPanel = start.GetComponent<UIPanel>();
        // Everything BuildRun made wakes together here, after every field above has been set.
        Wake();
    }

    /// <summary>The run starts as after a restart: the start button finds autoStart set.</summary>
    void StartRun()
    {
        StartButtonListener.autoStart = true;
        delayCallMenu.overrideWithLoading = false;   // the menu's first load already happened
        // Three frames for the start button to pick up autoStart and start the run; tests assert
        // on the run's opening state right after.
        Host.Step(3);
    }

    static bool Until(Func<bool> condition, float maxSeconds)
    {
        // Steps one frame at a time until the condition holds or maxSeconds of frame time has
        // passed, then checks once more, so a timeout returns false. With a frame time of 0.02 and
        // maxSeconds 1.5, that is at most 75 frames.
        for (float t = 0; t < maxSeconds && !condition(); t += Host.frameTime) Host.Step(1);
        return condition();
    }

    static void Clean()
    {
        // On failure, the message has one line per caught exception: type, message and first stack
        // frame.
        Assert.True(Host.exceptions.Count == 0, string.Join("\n", Host.exceptions.ConvertAll(e => e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0])));
    }

    // ---- dragon chaser ----
    [Fact]
    public void DragonFollowsTheRunnerAndItsBiteEndsTheRun()
    {
        BuildRun();
        ChaseController chaser = Add<ChaseController>("Chaser");
        StartRun();
        Host.StepSeconds(1);
        Transform dragon = DragonAutoMove.dam_Instance.transform;
        // Both move along +z. Within one second the dragon must have passed z 10 and cut the 12.3
        // gap to between 2 and 6.
        float gap = runner.transform.position.z - dragon.position.z;
        Assert.True(dragon.position.z > 10 && gap > 2 && gap < 6, "dragon " + dragon.position + " runner " + runner.transform.position);
        // While the dragon chases, the chaser stays 5 to 10 units from the runner.
        Assert.InRange(Vector3.Distance(chaser.transform.position, runner.transform.position), 5f, 10f);

        PlayerPowerUpListener.instance.Trip();   // a trip slows the runner and sets the dragon near
        // Life is seen below 10 within 1.5 s and is then exactly 0, so a single bite takes all of
        // it.
        Assert.True(Until(() => CharacterLifeListener.instance.Life < 10, 1.5f));
        Assert.Equal(0, CharacterLifeListener.instance.Life);
        Assert.True(CameraHorShake.getMyHorShake().IsShaking);   // the bite shakes the camera holder
        Host.StepSeconds(1.5f);
        // The game over UI is an instance of its prefab, hence the "(Clone)" name.
        Assert.NotNull(GameObject.Find("640_1136GameOver(Clone)"));
        // After the bite the chaser has closed to within 2 units.
        Assert.InRange(Vector3.Distance(chaser.transform.position, runner.transform.position), 0f, 2f);
        // Assert.Equal goes through Vector3.Equals, which is exact per component, unlike the
        // tolerant ==, so the shaker must be at exactly zero.
        Assert.Equal(Vector3.zero, CameraHorShake.getMyHorShake().transform.localPosition);   // back at rest
        Clean();
    }

    // ---- camera and effects ----
    [Fact]
    public void FogZoneSwitchesTheSceneFogAndItsExitRestoresIt()
    {
        BuildRun();
        Color blue = new Color(0, 0, 1, 1);
        // The scene's own fog is blue at density 0.02, and it is expected with fog off at the
        // start.
        FogSettings scene = Add<FogSettings>("SceneFog");
        scene.fogColor = blue; scene.fogDensity = 0.02f;
        // The zone at z 20 switches to red fog at density 0.1 over 0.2 s; the exit zone at z 30
        // restores the scene fog over 0.2 s.
        FogSwitch zone = Zone<FogSwitch>(track, 20);
        zone.fog = true; zone.fogColor = Color.red; zone.fogDensity = 0.1f; zone.lerpTime = 0.2f;
        Zone<FogTriggerExit>(track, 30).lerpTime = 0.2f;
        StartRun();
        Assert.False(RenderSettings.fog);
        Assert.Equal(blue, RenderSettings.fogColor);
        // After 1.1 s the 0.2 s blend is over, so colour and density must match exactly.
        Host.StepSeconds(1.1f);
        Assert.InRange(runner.transform.position.z, 21f, 29f);   // between the two zones
        Assert.True(RenderSettings.fog);
        Assert.Equal(Color.red, RenderSettings.fogColor);
        Assert.Equal(0.1f, RenderSettings.fogDensity);
        Host.StepSeconds(1f);                                   // past the exit
        Assert.False(RenderSettings.fog);
        Assert.Equal(blue, RenderSettings.fogColor);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        Clean();
    }

    [Fact]
    public void CameraRigFollowsShakesAndHoldsItsViews()
    {
        BuildRun();
        // A camera point 2 up and 4 behind the runner, pitched 20 degrees down; the angle limit
        // object is expected to copy that pitch.
        Transform point = Part<Transform>(runner, "CameraPoint");
        point.localPosition = new Vector3(0, 2, -4);
        point.localRotation = Quaternion.Euler(20, 0, 0);
        Camera003Listener c3 = Add<Camera003Listener>("Camera003");
        // A view point 1 up and 6 ahead of the runner, set as the character config's son point.
        Transform son = Part<Transform>(runner, "ViewPoint");
        son.localPosition = new Vector3(0, 1, 6);
        CharacterConfig.instance.sonPoint = son;
        GameObject c1 = new GameObject("Camera001");
        // Camera001 stands 4 above the origin, looking at the view point.
        c1.transform.position = new Vector3(0, 4, 0);
        c1.transform.LookAt(son.position);
        c1.AddComponent<Camera001Listener>();
        CameraAngleLimit limit = Add<CameraAngleLimit>("AngleLimit");
        // Pitch limits from -10 to 30 on x, so the later -5 lies inside them.
        limit.LimitAngle_Down = new Vector3(-10, 0, -10);
        limit.LimitAngle_Up = new Vector3(30, 0, 10);
        StartRun();
        // Camera003 sits at the runner's camera point and marks where its view meets the runner's plane.
        Assert.True(Vector3.Distance(c3.transform.position, point.position) < 0.5f);
        Assert.NotNull(GameObject.Find("SonPoint"));
        Host.StepSeconds(0.5f);
        // Camera001 is swung 15 degrees about the view point and must be back within 0.5 degrees
        // of this pitch one frame later.
        float pitch = c1.transform.eulerAngles.x;
        c1.transform.RotateAround(son.position, c1.transform.right, 15);
        Host.Step(1);
        Assert.InRange(Mathf.Abs(c1.transform.eulerAngles.x - pitch), 0f, 0.5f);   // Camera001 keeps its pitch
        // The limit object matches the camera point's 20 degree pitch to two decimals.
        Assert.Equal(20f, limit.transform.eulerAngles.x, 2);
        point.localRotation = Quaternion.Euler(-5, 0, 0);       // the camera point looks a little up
        Host.Step(1);
        Assert.Equal(355f, limit.transform.eulerAngles.x, 2);   // within the limits: kept, not folded to 85 and clamped

        Host.SetAcceleration(new Vector3(0.5f, 0, 0));          // tilted right: Camera004 leans against the lane change
        Host.StepSeconds(0.5f);
        // After 0.5 s of tilt the lane offset is 2, and Camera004 sits at local x -0.6.
        Assert.Equal(2f, Helper.RealHorMove, 2);
        Assert.Equal(-0.6f, Camera004Listener.instance_004.transform.localPosition.x, 2);
        Transform rig = CameraController.instance.transform;
        // The rig rests at x 2, the runner's lane after the tilt, so maxOff is the largest
        // sideways swing from there over 20 frames.
        float maxOff = 0;
        PlayerPowerUpListener.instance.Trip();                  // a trip shakes the rig sideways
        for (int i = 0; i < 20; i++) { Host.Step(1); maxOff = Mathf.Max(maxOff, Mathf.Abs(rig.position.x - 2)); }
        Assert.True(maxOff > 0.05f, "no shake " + maxOff);
        CameraHorShake shaker = CameraHorShake.getMyHorShake();
        Assert.True(Until(() => !shaker.IsShaking, 2f));        // the dragon's bite shake is over
        Assert.Equal(Vector3.zero, shaker.transform.localPosition);
        DragonShake02 roar = Add<DragonShake02>("Roar");         // two shakes 0.1 s apart, each lasting 0.14 s
        roar.dsInfo = new dragonShakeInfo { maxRangeX = 1, amplitude = 0.3f, time = 1, srInfos = new shakeResInfo[0] };
        roar.firstShakeDur = 0.1f; roar.secondShakeDur = 0.2f; roar.totalTime = 1;
        // 0.25 s in, a shake is running; 0.25 s later both are over and the shaker is exactly at
        // rest.
        Host.StepSeconds(0.25f);
        Assert.True(shaker.IsShaking);
        Host.StepSeconds(0.25f);
        Assert.Equal(Vector3.zero, shaker.transform.localPosition);   // the second shake ends at the rest the first left

        Clean();
    }

    [Fact]
    public void AttackAndHitEffectsFollowTheRunnerAndRemoveThemselves()
    {
        BuildRun();
        // The swing effect runs its particles for 0.4 s and removes itself; its editorOnly child
        // carries NcDontActive.
        GameObject fx = Effect("swing", 0.4f);
        fx.AddComponent<EffectSelfDestruct>();
        fx.AddComponent<EffectScriptSample>();
        Part<NcDontActive>(fx, "editorOnly");
        // Replaces, through the singleton, the slash prefab BuildRun set, before the run starts.
        weaponTaker.instance.effectPrefab = fx;
        StartRun();
        Host.StepSeconds(0.3f);
        Helper.Attack();
        Host.Step(1);
        // The spawned instance, found by its "(Clone)" name.
        GameObject swing = GameObject.Find("swing(Clone)");
        Assert.NotNull(swing);
        Assert.Null(GameObject.Find("editorOnly"));             // NcDontActive removes its object at once
        Host.StepSeconds(0.2f);
        // 0.2 s later it is still within 3 units of the runner, which has run on.
        Assert.True(Vector3.Distance(swing.transform.position, runner.transform.position) < 3f);
        Host.StepSeconds(0.4f);
        // 0.6 s after the attack, past its 0.4 s. swing == null uses UnityEngine.Object's ==,
        // which is true for a destroyed object even though the reference is kept; Assert.Null
        // would not see that.
        Assert.True(swing == null);

        GameObject hit = Host.NewPrefab("hit");
        hit.AddComponent<NcCurveAnimation>().m_fDurationTime = 0.3f;
        GameObject trail = new GameObject("trail");
        // Ties the scene object trail to the hit prefab as its detached part, though trail is not
        // a child of it.
        NcDetachObject.Create(hit, trail);
        // Spawns hit(Clone) at the runner.
        BeingHitEffect.instance.PlayEffectObject(hit, runner.transform);
        GameObject spark = GameObject.Find("hit(Clone)");
        NsEffectManager.SetActiveRecursively(spark, false);     // switched off by the kit: its detached part goes too
        Assert.False(trail.activeSelf);
        Host.StepSeconds(0.4f);
        // 0.4 s later, past the 0.3 s curve, the spark has to be destroyed.
        Assert.True(spark == null);
        Clean();
    }

    [Fact]
    public void DragonShakeShakesTheCameraTwiceInEachTotalTime()
    {
        // Only a shaker and a dragon shake; no run is built.
        CameraHorShake shaker = Add<CameraHorShake>("Shaker");
        Built<DragonShake02>("DragonShake", d =>
        {
            d.dsInfo = new dragonShakeInfo { amplitude = 1, time = 1, srInfos = new shakeResInfo[0] };
            d.firstShakeDur = 0.5f; d.secondShakeDur = 1f; d.totalTime = 3f;
        });
        var starts = new List<float>();
        // Records Time.time, rounded to a tenth (0.52 becomes 0.5), at each frame where a shake
        // begins; the 225 frames have to reach 4 s.
        for (int i = 0; i < 225; i++) { bool was = shaker.IsShaking; Host.Step(1); if (!was && shaker.IsShaking) starts.Add(Mathf.Round(Time.time * 10) / 10); }
        // Shakes start at firstShakeDur 0.5 and secondShakeDur 1, then again totalTime 3 later, at
        // 3.5 and 4.
        Assert.Equal(new[] { 0.5f, 1f, 3.5f, 4f }, starts);
        Clean();
    }

    // ---- vehicles and wall ride ----
    /// <summary>The run with a boat to board at z 18 (moving off at 28) and an exit box at z 60.</summary>
    PlaneListener BuildBoatRide()
    {
        BuildRun(80);
        GameObject boat = Host.NewPrefab("boat");
        PlaneListener plane = boat.AddComponent<PlaneListener>();
        // The boat's start and move clips, registered on its Animation under those names.
        plane.startClip = Clip("start", 0.3f); plane.moveClip = Clip("move", 1f);
        boat.AddComponent<Animation>().AddClip(plane.startClip, "start");
        boat.animation.AddClip(plane.moveClip, "move");
        // chPoint, half a unit above the boat's origin.
        plane.chPoint = Part<Transform>(boat, "chPoint");
        plane.chPoint.localPosition = new Vector3(0, 0.5f, 0);
        DriveBoxTriggerListener drive = Zone<DriveBoxTriggerListener>(track, 18);
        drive.planeObject = plane;
        // The boarding zone's ship points, both at z 24: one on the ground and one half a unit up.
        drive.shipPoint = Part<Transform>(drive.gameObject, "shipPoint");
        drive.shipHeightPoint = Part<Transform>(drive.gameObject, "shipHeightPoint");
        drive.shipPoint.position = new Vector3(0, 0, 24);
        drive.shipHeightPoint.position = new Vector3(0, 0.5f, 24);
        Zone<MBoxTriggerListener>(track, 28);
        Zone<PlaneExitListener>(track, 60).bundleIndex = 40;
        return plane;
    }

    [Fact]
    public void RunnerBoardsTheBoatRidesItAndGetsOff()
    {
        BuildBoatRide();
        StartRun();
        // 1.2 s in, the runner is on the boat and MaxRange has widened from 2 to 5; it is back to
        // 2 after leaving.
        Host.StepSeconds(1.2f);
        Assert.True(PlaneListener.instance && PlaneListener.instance.onThePlane);
        Assert.Equal(5f, Helper.MaxRange);
        Host.StepSeconds(0.5f);
        // 0.5 s later the boat is still within 2 units of the runner.
        Assert.True(Vector3.Distance(PlaneListener.instance.transform.position, runner.transform.position) < 2f);
        Host.StepSeconds(3.5f);                                 // past the exit box: it jumps off
        // The ride object has been destroyed, which == null detects.
        Assert.True(PlaneListener.instance == null);
        Assert.Equal(2f, Helper.MaxRange);
        // Landed on the ground: not jumping, no move-off height, y at 0.
        Assert.False(Helper.IsJumping);
        Assert.InRange(Helper.moveOffHeight, 0f, 0.01f);
        Assert.InRange(runner.transform.position.y, -0.01f, 0.01f);   // back on the ground
        // The dragon's mover is enabled once the ride is over.
        Assert.True(DragonAutoMove.dam_Instance.enabled);
        Clean();
    }

    [Fact]
    public void SprintRampOnTheBoatSpeedsTheRideForItsSecondThenJumpsBackToBoatHeight()
    {
        PlaneListener plane = BuildBoatRide();
        plane.gravity = 20;                                     // the runner's fall: the jump off the ramp is jumpHeight high
        // The sprint zone at z 30, just before the ramp.
        SprintListener sprint = Zone<SprintListener>(track, 30);
        BoxCollider ramp = Part<BoxCollider>(track.gameObject, "ramp");
        ramp.gameObject.layer = LayerMask.NameToLayer("SpeedUp");
        ramp.transform.position = new Vector3(0, 1, 34);
        ramp.size = new Vector3(10, 2, 6);                      // 2 high, from z 31 to 37
        // The sprint holds the ramp's off-height listener.
        sprint.bo_20_listener = ramp.gameObject.AddComponent<SprintOffHeightListener>();
        StartRun();
        // Up to 4 s for the boat to be boarded and reach the sprint zone.
        Assert.True(Until(() => PlaneListener.instance && PlaneListener.instance.isSprinting, 4f));
        PlaneListener ride = PlaneListener.instance;
        // While sprinting: forward speed at the ride's power-up speed, the speed-up flag set and
        // the camera rotation frozen.
        Assert.Equal(ride.powerUpSpeed, Helper.maxForwardSpeed);
        Assert.True(PlayerPowerUpListener.instance.isSpeedingValueUp);
        Assert.True(CameraController.instance.rotFreezing);
        Host.Step(2);
        Assert.InRange(Helper.moveOffHeight, 1.4f, 1.6f);       // the ride rises onto the ramp
        Host.StepSeconds(0.5f);                                 // off its end: it jumps, the sprint's second runs on
        Assert.False(ride.isSprinting);
        Assert.True(Helper.IsJumping);
        // The power-up speed still holds about 0.9 s in (2 frames, 0.5 s, 0.4 s) and is gone about
        // 1.1 s in, once the sprint's second is over.
        Host.StepSeconds(0.4f);
        Assert.Equal(ride.powerUpSpeed, Helper.maxForwardSpeed);
        Host.StepSeconds(0.2f);
        Assert.Equal(ride.speed, Helper.maxForwardSpeed);        // the second is over: back at the ride's speed
        Assert.True(Until(() => !CameraController.instance.rotFreezing, 1.5f));
        // Exact float equality: the height must be exactly overrideOffHeight again, not close to
        // it.
        Assert.Equal(ride.overrideOffHeight, Helper.moveOffHeight);   // landed back at boat height
        Assert.True(ride.onThePlane);
        Clean();
    }

    [Fact]
    public void RunnerRidesTheTubeCarAndStepsOffWhereTheTubeEnds()
    {
        PlatformLink tube = Track("TUBE", 20, true, Track("ROAD", 40, true));    // streamed in after the start road
        tube.gameObject.tag = "TubeRoad";
        // The car is a child of the TUBE prefab, 3 units in, so each streamed tube instance
        // carries its own car.
        GameObject car = Part<BoxCollider>(tube.gameObject, "Car").gameObject;
        car.AddComponent<Animation>().AddClip(Clip("run", 0.5f), "run");
        car.animation.AddClip(Clip("idle", 0.5f), "idle");
        CarControllerHelper cc = car.AddComponent<CarControllerHelper>();
        cc.leftCON = Part<Transform>(car, "leftCON");
        cc.rightCON = Part<Transform>(car, "rightCON");
        cc.hmSettings = new HormoveSettings[0];
        // The car's helper starts disabled.
        cc.enabled = false;
        car.AddComponent<PlayerAnimation>();
        CarTaker taker = car.AddComponent<CarTaker>();
        taker.offVec = new Vector3(0, 0.5f, 0);
        taker.tubeRenderer = Part<MeshRenderer>(car, "tube");
        taker.tubeRenderer.transform.localScale = new Vector3(4, 4, 4);
        car.transform.localPosition = new Vector3(0, 0, 3);
        BuildRun(20, tube);
        // Lets swipes move the runner sideways, which the swipe below needs.
        InputController.instance.swipeToMoveHorizontally = true;
        StartRun();
        // runner.transform.parent, as a condition, turns true once the runner is parented to a
        // car.
        Assert.True(Until(() => runner.transform.parent, 2f));  // the runner reached the tube's car
        // Helper is now the car's helper, and car switches from the prefab's car to the live
        // instance, so the checks below follow the moving car.
        cc = (CarControllerHelper)Helper;
        car = cc.gameObject;
        Assert.Equal("TUBE(Clone)", cc.CurrentPlatform.name);
        float z = car.transform.position.z;
        Host.StepSeconds(0.5f);
        Assert.True(car.transform.position.z > z + 5, "the car stood still");
        // Exact equality: the runner sits precisely at the car's position plus offVec.
        Assert.Equal(car.transform.position + car.GetComponent<CarTaker>().offVec, runner.transform.position);
        // A 200 pixel swipe to the right.
        Host.Swipe(new Vector2(300, 500), new Vector2(500, 500));
        Host.StepSeconds(0.5f);
        Assert.True(runner.transform.position.x > 1, "the car kept its lane");
        float maxStep = 0;
        // Samples the runner's z every 0.1 s until the car is destroyed (car then tests false),
        // for at most 2 s, keeping the largest step.
        for (int i = 0; i < 20 && car; i++)
        {
            z = runner.transform.position.z;
            Host.StepSeconds(0.1f);
            maxStep = Mathf.Max(maxStep, runner.transform.position.z - z);
        }
        Assert.True(car == null);                               // the tube ended: the car is gone
        Assert.Null(runner.transform.parent);
        // Control is back with the runner's own helper, on the ROAD piece that followed the tube.
        Assert.Same(runner.GetComponent<PlayerControllerHelper>(), Helper);
        Assert.Equal("ROAD(Clone)", Helper.CurrentPlatform.name);
        Assert.InRange(runner.transform.position.z, 58f, 62f);  // where the tube ends
        Assert.InRange(maxStep, 1f, 3.5f);                      // it runs on with no leap where it stepped off
        Clean();
    }

    static platformPathListener Path(GameObject holder, string key, SlotPosition sp, float x, float z0, int points, Vector3 normal)
    {
        // A walk path of points 1.5 apart along +z from z0 at lane x, each facing along normal
        // with +z as up; for example, 10 points from z 48 reach z 61.5.
        platformPathListener path = holder.AddComponent<platformPathListener>();
        path.pathDictionary = key; path.sp = sp;
        for (int i = 0; i < points; i++)
        {
            GameObject p = new GameObject(key + i);
            p.transform.position = new Vector3(x, 0, z0 + i * 1.5f);
            p.transform.rotation = Quaternion.LookRotation(normal, Vector3.forward);
            path.walkPointList.Add(p);
        }
        return path;
    }

    [Fact]
    public void RunnerJumpsOntoTheWallAndRidesIt()
    {
        BuildRun(30);
        track.autoLinkNext = false;
        BrokenRoadListener_01 broken = track.gameObject.AddComponent<BrokenRoadListener_01>();
        broken.attachLayer = "SpeedUp";
        flyOver_RoutineSpell spell = track.gameObject.AddComponent<flyOver_RoutineSpell>();
        spell.mainThreadObject = new GameObject("mainThread");
        spell.mainThreadKey = "main"; spell.mainThreadEndkey = "end";
        // "main" has two points, at z 0 and 1.5, and "end" has twenty, from z 66 to 94.5. The wall
        // is ten points at x 3 from z 48 to 61.5, facing -x, in the right slot.
        Path(spell.mainThreadObject, "main", SlotPosition.Center, 0, 0, 2, Vector3.up);
        Path(spell.mainThreadObject, "end", SlotPosition.Center, 0, 66, 20, Vector3.up);
        spell.connectListeners = new[] { Path(new GameObject("wall"), "wall", SlotPosition.Right, 3, 48, 10, Vector3.left) };
        flyOverTriggerListener fly = Zone<flyOverTriggerListener>(track, 36);
        // The 1 deep box is scaled 6 deep, so it spans z 33 to 39.
        fly.transform.localScale = new Vector3(1, 1, 6);
        fly.brl_01 = broken; fly.forSpell = spell;
        broken.fotListener = fly;
        // A second fly-over box at z 52, along the wall, reports to the same listener.
        Zone<flyOverTriggerListener_02>(track, 52).fotListener = fly;
        StartRun();
        managers.GetComponent<InputController>().swipeToMoveHorizontally = true;
        PlayerController.instance.changeSlots(true);            // from the right lane
        // Runs until the runner is inside the fly-over box (z past 34).
        Assert.True(Until(() => runner.transform.position.z > 34, 3f));
        Assert.True(PlayerController.instance.jump(false));     // a jump in the fly-over box at the broken road's end
        bool easing = false;                                    // the lane eases to the wall's middle as the climb goes
        // For 60 frames, watches for a HorMove strictly between 0.1 and 1.9, a lane offset part
        // way to the wall's middle.
        for (int i = 0; i < 60; i++) { Host.Step(); easing |= Helper.HorMove > 0.1f && Helper.HorMove < 1.9f; }
        Assert.True(flyOverTriggerListener.enterFlyOver);       // carried onto the right wall, running along it
        Assert.True(easing);
        Assert.Equal(0f, Helper.HorMove);                       // and ends in its middle
        Assert.True(flyOverTriggerListener.enterFlyOverSlot);
        // The runner's x matches the wall path's x of 3.
        Assert.InRange(runner.transform.position.x, 2.9f, 3.1f);
        Assert.Equal(Helper.maxSpeed, Helper.maxForwardSpeed);
        Assert.NotEqual(Quaternion.identity, BodyPartTransforms.instance.Hips.localRotation);   // rolled onto it

        // A lane change to the left on the wall takes the runner back down to the road, the roll ending as it ran.
        Assert.True(Until(() => flyOverTriggerListener.fotListener == fly, 1f));
        PlayerController.instance.changeSlots(false);
        // Back on the road, the fly-over listener is cleared.
        Assert.True(Until(() => flyOverTriggerListener.fotListener == null, 2f));
        Assert.InRange(runner.transform.position.x, -0.1f, 0.1f);
        // The dot is taken in absolute value because q and -q are the same rotation; above 0.9999,
        // the hips' roll is 330 degrees about forward.
        Assert.True(Mathf.Abs(Quaternion.Dot(BodyPartTransforms.instance.Hips.localRotation, Quaternion.AngleAxis(330f, Vector3.forward))) > 0.9999f);
        Clean();
    }

    // ---- boss fight ----
    static PlatformLink BossPiece(string name, int points, PlatformLink next)
    {
        // A prefab track piece with platMaxCount 3.
        PlatformLink p = Track(name, points, true, next);
        p.platMaxCount = 3;
        return p;
    }

    /// <summary>
    /// The run whose first piece ends a team chain, so the boss round opens behind it; the boss
    /// (riders, or life points for the fish) fires shots; the battle HUD's wave button throws blades.
    /// </summary>
    void BuildBossRun(bool fish = false)
    {
        // Registered as the resource STONEROAD_TEAM/TEAM_END; the start track's team list names
        // TEAM_END further on.
        Host.RegisterResource("STONEROAD_TEAM/TEAM_END", Host.NewPrefab("TEAM_END").AddComponent<TeamListener>().gameObject);
        // Ten textures, under EL_TXT/0 to EL_TXT/9.
        for (int d = 0; d < 10; d++) Host.RegisterResource("EL_TXT/" + d, new Texture2D(8, 8));
        // The ROAD prefab: the start track and all three boss pieces link on to it, and the level
        // team asset is named after it.
        PlatformLink road = Track("ROAD", 40, true);
        Host.RegisterResource("STONEROAD_TEAM/ROAD", road.gameObject);

        GameObject att = Host.NewPrefab("att01");
        ATT01_AI_Listener shot = att.AddComponent<ATT01_AI_Listener>();
        // The shot's 2 x 4 x 1 trigger hit box; its break listener is tied to its collider
        // listener, and the first boss test expects that collider disabled once a blade breaks the
        // shot.
        BoxCollider attBox = Part<BoxCollider>(att, "hitBox");
        attBox.isTrigger = true;
        attBox.size = new Vector3(2, 4, 1);
        attBox.gameObject.AddComponent<ATT01_Collider_Listener>().rendererParts = new Renderer[0];
        attBox.gameObject.AddComponent<ATT_BREAK_LISTENER>().acListener = attBox.GetComponent<ATT01_Collider_Listener>();

        GameObject boss = Host.NewPrefab("boss");
        // A fish boss is a Boss02_AI_Listener, used through the Boss01_AI_Listener fields they
        // share.
        Boss01_AI_Listener b = fish ? boss.AddComponent<Boss02_AI_Listener>() : boss.AddComponent<Boss01_AI_Listener>();
        if (fish)
        {
            // The fish's gun is 2 above its origin, the height its shots are expected at; its shot
            // prefab gets an ATT02_Helper tied to the shot listener.
            Transform gun = ((Boss02_AI_Listener)b).gunPoint = Part<Transform>(boss, "gun");
            gun.localPosition = new Vector3(0, 2, 0);
            att.AddComponent<ATT02_Helper>().aa_Listener = shot;
        }
        b.thisAnimation = boss.AddComponent<Animation>();
        b.runClip = Clip("boss_run", 1f); b.underAtkClip = Clip("boss_hit", 0.3f); b.attack01Clip = Clip("boss_attack", 0.3f);
        // Each clip is registered under its own name.
        foreach (AnimationClip c in new[] { b.runClip, b.underAtkClip, b.attack01Clip }) b.thisAnimation.AddClip(c, c.name);
        GameObject rider = Host.NewPrefab("rider");
        // The sample rider has a body child with EnemyCollisionEvent.
        Part<EnemyCollisionEvent>(rider, "body");
        b.samplerEnemies = new[] { rider };
        b.Enemies = new[] { Host.NewPrefab("dropped") };
        // Two npc points, and the first boss test expects two riders.
        b.npcPoints = new[] { Part<Transform>(boss, "npc0"), Part<Transform>(boss, "npc1") };
        b.targetTransform = Part<Transform>(boss, "focus");
        b.standardDistance = 10;
        b.aalListener = shot;
        // The boss's 4 x 3 x 2 hit box, found again by name to add BossColliderListener, since
        // Part returned the collider.
        Part<BoxCollider>(boss, "hitBox").size = new Vector3(4, 3, 2);
        boss.transform.Find("hitBox").gameObject.AddComponent<BossColliderListener>();

        GameObject blade = Host.NewPrefab("blade");
        BLADE_LISTENER bl = blade.AddComponent<BLADE_LISTENER>();
        // Blades move at speed 1.5 with a shoot length of 30.
        bl.speed = 1.5f; bl.shootLength = 30;
        GameObject battle = UiPrefab("BattleProp");
        // The battle HUD's wave button: a box collider with the strategy listener, its count label
        // and the blade as its effect.
        strategyButtonListener wave = Part<BoxCollider>(battle, "wave").gameObject.AddComponent<strategyButtonListener>();
        wave.countLabel = Part<UILabel>(battle, "count");
        wave.animSeriaze = new string[0];
        wave.strategyEffect = blade;

        GameObject beat = UiPrefab("Boss_BeatOut");
        beat.AddComponent<UIPanel>();
        // The boss-beaten UI, with a fade-in panel held by the end-of-round listener.
        beat.AddComponent<BossEndRound_Listener>().pfIn = Part<multyTransformConfig>(beat, "fadePanel").gameObject.AddComponent<PanelFadeIn>();
        foreach (Type award in new[] { typeof(BossCoinAward), typeof(BossDiamondAward) })
        {
            // Each award panel is named after its type and uses its own transform for the chain
            // count and tip.
            hitChainListener l = (hitChainListener)Part<UIPanel>(beat, award.Name).gameObject.AddComponent(award);
            l.uiCam = Part<Camera>(beat, "uiCam");
            l.chainCountTransform = l.chainTipTransform = l.transform;
        }
        UiPrefab("Mask");

        // Run after the boss parts, so the start track links on to ROAD and the UI loop in
        // BuildRun finds BattleProp already made.
        BuildRun(30, road);
        // With TEAM_END in its team list, the start track ends a team chain; the first boss test
        // expects RoundCount 1 right after the start.
        track.teamNameList.Add("TEAM_END");
        // One boss: an entrance of 10 points, a playing platform of 40 and an exit of 20, each
        // linking on to ROAD.
        BossListener.instance.bInfos = new[] { new BossInfo { baListener_Prefab = b, bossSceneEntrance = BossPiece("V_ENTRANCE", 10, road),
            bossScenePlayingPlatform = BossPiece("V_PLAY", 40, road), bossSceneExit = BossPiece("V_EXIT", 20, road) } };
        BossListener.instance.pointId = 20;
        // Extra manager components, added to the managers object, which is already awake.
        foreach (Type t in new[] { typeof(RendererCollision), typeof(originalUIHint), typeof(SHMRangeMent), typeof(NGUIDelloc) }) managers.AddComponent(t);
        // The level's one team asset is named ROAD.
        LevelTeamManager.instance.ltInfos = new[] { new levelTeamInfo { tAssets = new[] { new TextAsset("ROAD") } } };
        LevelTeamManager.instance.pInfos = new probablityInfo[0];
        LevelTeamManager.instance.levelStartTeams = new TextAsset[0];
        PauseButton_Listener pause = Add<PauseButton_Listener>("PauseButton");
        pause.pauseButton = pause.gameObject;
        pause.mtConfigLeft = Part<multyTransformConfig>(pause.gameObject, "left");
        pause.mtConfigRight = Part<multyTransformConfig>(pause.gameObject, "right");
        new GameObject("MenuManager", typeof(UIPanel)).AddComponent<startGameMenuManager>().hidePanels = new UIPanel[0];
        Part<Transform>(new GameObject("640_1136Points"), "StartPointfadePanel");
    }

    static int Riders(Boss01_AI_Listener boss)
    {
        // The count of the boss's private npcList: the riders left, and for the fish, the hits
        // still needed.
        return ((List<Transform>)typeof(Boss01_AI_Listener).GetField("npcList", Hidden).GetValue(boss)).Count;
    }

    static string[] FadingLabels()
    {
        // Keys of the hint entries still below full alpha, sorted and without repeats, so the
        // expected keys match whatever the list order or duplicates.
        var keys = new SortedSet<string>();
        foreach (originalUIInfo i in (IList)typeof(originalUIHint).GetField("ouInfoList", Hidden).GetValue(originalUIHint.getMyUIHint()))
            if (i.alpha < 1) keys.Add(i.key);
        return new List<string>(keys).ToArray();
    }

    static void Wave()
    {
        // Clicks the wave button, then waits up to 2 s for a blade to appear and up to 2 s more
        // for every blade to be gone.
        Host.Click(strategyButtonListener.instance.gameObject);
        Assert.True(Until(() => BLADE_LISTENER.bListenerList.Count > 0, 2f), "no blade thrown");
        Assert.True(Until(() => BLADE_LISTENER.bListenerList.Count == 0, 2f), "the blade hit nothing");
    }

    /// <summary>
    /// Any live shot, or null; used as a condition through UnityEngine.Object's conversion to bool.
    /// </summary>
    static Component Shot() { return (Component)GameObject.FindObjectOfType(typeof(ATT01_AI_Listener)); }

    [Fact]
    public void BossRoundOpensTheBossIsBeatenByBladesAndTheAwardsArePaid()
    {
        BuildBossRun();
        StartRun();
        Assert.Equal(1, PlayerPrefs.GetInt("RoundCount"));     // the team chain's end opened round 1
        Boss01_AI_Listener boss = Boss01_AI_Listener.instance;
        // Within 4 s the boss holds the playing platform, an instance of V_PLAY.
        Assert.True(Until(() => boss.tappingPlat, 4f));
        Assert.Equal("V_PLAY(Clone)", boss.tappingPlat.name);
        Assert.Equal(2, Riders(boss));
        Assert.True(Until(() => GameObject.Find("640_1136BossTip(Clone)"), 12f));   // the runner came near: the intro
        // During the intro the boss battle flag is set and the game is inactive; it turns active
        // again once the boss AI starts.
        Assert.True(BossModeExit.bossBattle);
        Assert.False(GameManager.instance.isGameActive());
        Assert.True(Until(() => boss.isAIStarted, 3f));
        Assert.True(GameManager.instance.isGameActive());
        Assert.True(Until(() => Shot(), 3f));                  // it attacks
        // Kept so its collider can be checked after the blade breaks the shot.
        Collider shot = Shot().GetComponentInChildren<Collider>();
        Wave();                                                 // a blade breaks the shot
        Assert.False(shot.enabled);
        Assert.Equal(2, Riders(boss));
        Wave();                                                 // blades hit the boss: a rider falls each time
        Assert.Equal(1, Riders(boss));
        Wave();
        Assert.Equal(0, Riders(boss));
        // Boss beaten: the beat-out UI appears, then round 1 pays 500 coins and 1 diamond.
        Assert.True(Until(() => GameObject.Find("640_1136Boss_BeatOut(Clone)"), 6f));
        Assert.True(Until(() => PlayerPrefs.GetInt("TotalCoins") > 0, 5f));
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalDiamond"));
        Assert.Equal(new[] { "BossCoin", "BossDiamond" }, FadingLabels());   // both award labels fade out
        Host.StepSeconds(8);                                    // the boss runs off past the round's end
        // == null holds for the destroyed boss.
        Assert.True(boss == null);                              // and goes with its platform
        Clean();
    }

    [Fact]
    public void SecondRoundFishBossTakesItsLifeInHitsOnlyOnceTheFightIsOnAndPaysDouble()
    {
        PlayerPrefs.SetInt("RoundCount", 1);                    // a round was played before
        BuildBossRun(true);
        StartRun();
        // This start opens round 2.
        Assert.Equal(2, PlayerPrefs.GetInt("RoundCount"));
        Boss02_AI_Listener boss = Boss02_AI_Listener.bal_02_Instance;
        // The npc list fills to 3 within a second.
        Assert.True(Until(() => Riders(boss) == 3, 1f));        // life 3: one entry per hit needed
        Assert.True(Until(() => GameObject.Find("640_1136BossTip(Clone)"), 12f));
        Wave();                                                 // a blade during the intro is spent without a hit
        Assert.Equal(3, Riders(boss));
        Assert.True(Until(() => Shot(), 6f));
        // wake(Clone) is an instance of the water wake BuildRun gave the managers.
        Assert.NotNull(GameObject.Find("wake(Clone)"));         // the fish's water wake runs once it attacks
        Host.Step(3);
        Assert.InRange(Shot().transform.position.y, 1.9f, 2.1f);   // its shots fly at the gun's height
        // At most 8 waves, stopping as soon as no life is left.
        for (int i = 0; i < 8 && Riders(boss) > 0; i++) Wave();
        Assert.Equal(0, Riders(boss));
        Assert.True(Until(() => PlayerPrefs.GetInt("TotalCoins") > 0, 8f));
        // Round 2 pays 1000 coins and 2 diamonds, twice round 1's amounts.
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalDiamond"));
        Clean();
    }
}
