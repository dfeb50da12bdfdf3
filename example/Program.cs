// The start: does the engine's part for one run of the game. It builds in code the objects the
// level holds (managers, camera rig, a start platform streaming track pieces with coins, the
// runner), lets the game start the run as after the opening (StartButtonListener.autoStart),
// steps frames, feeds a few swipes and prints what the game's DataManager reports.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Collects every object built by Obj so the loop at the end of setup can activate them
    /// together; children made by Kid are not listed and follow their parent's active state.
    /// </summary>
    static readonly List<GameObject> scene = new List<GameObject>();

    static GameObject Obj(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false); // Awake runs once the inspector values are in, as when a scene loads
        foreach (Type t in components) go.AddComponent(t);
        scene.Add(go);
        return go;
    }

    /// <summary>
    /// Makes a child with the given local pose; it is created active but stays inactive in the
    /// hierarchy while its parent is inactive.
    /// </summary>
    static GameObject Kid(GameObject parent, string name, Vector3 local, Quaternion rot)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = local;
        go.transform.localRotation = rot;
        return go;
    }

    // A straight track piece along +z: ground collider on layer Protect, walk points every 1.5 (their
    // up is the heading, their forward the ground normal), the entrance and one exit; coins in the middle lane.
    static PlatformLink Track(GameObject go, int points, int coins)
    {
        // Walk points sit 1.5 apart, so 20 points give 19 × 1.5 = 28.5 and 40 points give 58.5.
        float length = (points - 1) * 1.5f;
        go.layer = LayerMask.NameToLayer("Protect");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(6f, 1f, length);
        // Centring the box half a unit down puts its top face at y = 0, spanning z from 0 to
        // length, under the walk points.
        box.center = new Vector3(0f, -0.5f, length / 2f);
        PlatformLink link = go.AddComponent<PlatformLink>();
        link.entrance = Kid(go, "entrance", Vector3.zero, Quaternion.identity).transform;
        for (int i = 0; i < points; i++)
            link.walkGuidarPoints.Add(Kid(go, "walkGuidar" + i, new Vector3(0f, 0f, i * 1.5f), Quaternion.LookRotation(Vector3.up, Vector3.forward)).transform);
        // The single exit sits at the far end of the piece, where the next linked piece attaches.
        link.exits = new[] { Kid(go, "exit", new Vector3(0f, 0f, length), Quaternion.Euler(0f, 0f, 180f)).transform };
        for (int i = 0; i < coins; i++)
        {
            // Coins start at mid-length and step 1.5 forward; for a 28.5 piece with 5 coins they
            // sit at z 14.25, 15.75, 17.25, 18.75 and 20.25, all within the piece.
            GameObject coin = Kid(go, "Coin", new Vector3(0f, 1f, length / 2f + i * 1.5f), Quaternion.identity);
            // The trigger collider lets CoinObject.OnTriggerEnter collect the coin when the
            // runner's collider enters it.
            coin.AddComponent<BoxCollider>().isTrigger = true;
            coin.AddComponent<CoinObject>();
        }
        return link;
    }

    static void Main()
    {
        Host.Reset();
        PlayerPrefs.SetString("EndTrainTime", DateTime.Now.ToString()); // tutorial done today
        StartButtonListener.autoStart = true;  // as GameStartTrigger.Skip leaves it for the level
        delayCallMenu.overrideWithLoading = false;
        // These names include the default gameOverMenu ("GameOver") and battleMenu ("BattleProp")
        // that GameManager loads by name.
        foreach (string m in new[] { "MajorUI", "BattleProp", "GameOver" })
            Host.RegisterResource("UI/640_1136UI/640_1136" + m, Host.NewPrefab("640_1136" + m));

        // The two road pieces link to each other, so streaming can alternate Road and Road2 for as
        // long as the run lasts; the start road leads into Road.
        PlatformLink road = Track(Host.NewPrefab("Road"), 20, 5), road2 = Track(Host.NewPrefab("Road2"), 20, 5);
        road.pLinks = new[] { road2 };
        road2.pLinks = new[] { road };
        // The start road is a scene object built with Obj and not a prefab; at 58.5 long with no
        // coins, it holds the runner's start position.
        PlatformLink start = Track(Obj("StartRoad"), 40, 0);
        start.gameObject.AddComponent<DNStart>();
        start.pLinks = new[] { road };

        GameObject managers = Obj("Managers", typeof(GameManager), typeof(DataManager), typeof(MissionManager), typeof(ValidDatas),
            typeof(GAMEHUNGLISTENER), typeof(AudioManager), typeof(Example), typeof(LevelTeamManager), typeof(TeamManager),
            typeof(BossListener), typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(NGUIDelloc), typeof(RUNNNERACHIEVEMENTS),
            typeof(BeingHitEffect), typeof(MonoRecordListener), typeof(TrainManager), typeof(InputController), typeof(InputManager));
        // Sized to the SoundEffects count because playSoundEffect indexes the array by
        // (int)effect; the entries stay null, so the clip check skips playing them.
        managers.GetComponent<AudioManager>().effectClips = new AudioClip[Enum.GetValues(typeof(SoundEffects)).Length];
        managers.GetComponent<RUNNNERACHIEVEMENTS>().raSetments = new runnerAchiveSetment[0];
        GameObject puff = Host.NewPrefab("StuckPuff");
        Kid(puff, "ps", Vector3.zero, Quaternion.identity).AddComponent<ParticleSystem>();
        managers.GetComponent<ValidDatas>().stuckPuff = puff;
        managers.GetComponent<TrainManager>().sourceLink = start;
        managers.GetComponent<TrainManager>().trainGroup = road;
        managers.GetComponent<InputController>().swipeToMoveHorizontally = true;
        managers.GetComponent<InputController>().enabled = false;

        GameObject menu = Obj("StartMenu", typeof(delayCallMenu));
        GameObject button = Kid(menu, "StartButton", Vector3.zero, Quaternion.identity);
        button.AddComponent<BoxCollider>();
        button.AddComponent<StartButtonListener>().metroPanel = menu.AddComponent<UIPanel>();

        GameObject rig = Obj("CameraRig", typeof(Animation));
        CameraControllerHelper cch = Kid(rig, "CameraHelper", new Vector3(0f, 5f, 3f), Quaternion.Euler(100f, 0f, 0f)).AddComponent<CameraControllerHelper>();
        cch.gameObject.AddComponent<AudioSource>();
        cch.offDistance = 8f;
        cch.readyClip = new AnimationClip { name = "ready", length = 0.5f };
        cch.goClip = new AnimationClip { name = "go", length = 1.5f };
        GameObject cam = Kid(rig, "Main Camera", new Vector3(0f, 4f, -6f), Quaternion.identity);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
        // The camera point sits behind and above the rig origin, two units further back than the
        // main camera.
        cam.AddComponent<AnimationCameraListener>().cameraPoint = Kid(rig, "CameraPoint", new Vector3(0f, 4f, -8f), Quaternion.identity).transform;

        GameObject runner = Obj("Player");
        runner.layer = LayerMask.NameToLayer("Player");
        // z = 3 is on the start road, and the body box below (centre y 1, height 2) rests its
        // bottom on the ground top at y = 0.
        runner.transform.position = new Vector3(0f, 0f, 3f);
        BoxCollider body = runner.AddComponent<BoxCollider>();
        body.size = new Vector3(1f, 2f, 1f);
        body.center = new Vector3(0f, 1f, 0f);
        runner.AddComponent<Animation>();
        foreach (Type t in new[] { typeof(PlayerAnimation), typeof(PlayerController), typeof(PlayerControllerHelper), typeof(CharacterReliveListener),
                 typeof(PlayerPowerUpListener), typeof(SmoothJump), typeof(CharacterConfig) })
            runner.AddComponent(t);
        runner.GetComponent<CharacterConfig>().cpConfigs = new[] { new CameraPointsConfig() };
        runner.GetComponent<PlayerControllerHelper>().hmSettings = new HormoveSettings[0];
        Kid(runner, "CAMERA001", new Vector3(0f, 3f, -5f), Quaternion.identity);
        // The dragon and the coin putter start behind the runner, at z 0.5 and 1.
        Obj("Dragon", typeof(DragonAutoMove)).transform.position = new Vector3(0f, 1f, 0.5f);
        Obj("CoinPutter", typeof(ThreeLine_CoinPut)).transform.position = new Vector3(0f, 1f, 1f);
        // Activating the roots runs the deferred Awake calls now that every field above is set,
        // and children come up with their parents.
        foreach (GameObject go in scene) go.SetActive(true);

        // Ten seconds of the run: a swipe right, back left, a jump; a report every second.
        DataManager data = null;
        for (int second = 1; second <= 10; second++)
        {
            // Each swipe is queued before its second is stepped, so it acts within that second: a
            // rightward drag at 3 s, back left at 5 s, and an upward vertical drag at 7 s.
            if (second == 3) Host.Swipe(new Vector2(300, 500), new Vector2(500, 500));
            if (second == 5) Host.Swipe(new Vector2(500, 500), new Vector2(300, 500));
            if (second == 7) Host.Swipe(new Vector2(300, 400), new Vector2(300, 600));
            Host.StepSeconds(1f);
            // Score below is (distance + coins × coinScore) × multiplier; for example, 50 m and 5
            // coins with the default coinScore of 10 give 100 before the multiplier.
            data = DataManager.instance;
            Console.WriteLine("t={0,2}s  distance {1,4} m  coins {2,3}  score {3,5}  runner at {4}", second,
                data.getDistance(), data.getLevelCoins(), data.getScore(true), runner.transform.position);
            // Stops early once the run deactivates, for example after restartGame on a death
            // clears gameActive.
            if (!GameManager.instance.isGameActive()) break;
        }
        // data is never null here because the loop body runs at least for the first second;
        // JumpTime counts the calls to DataManager.Jump.
        Console.WriteLine("Run: distance {0} m, coins {1}, score {2}, jumps {3}", data.getDistance(), data.getLevelCoins(), data.getScore(true), data.JumpTime);
    }
}
