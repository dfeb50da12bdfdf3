/*
 * Drives a runner through hand-built scenes and checks what coins, obstacles, falls, power-ups,
 * bought props and enemies do to the run, its counters and the HUD. Each test first builds track
 * pieces with Track. It then calls Scene, which creates the managers, camera rig and runner, ties
 * them to the first piece and starts the run. Hud must be built before Scene, because Scene
 * registers it as the BattleProp resource. Tests then place coins, obstacles, pick-ups or enemies,
 * advance time with Host.Step or Host.StepSeconds, and assert on DataManager totals, PlayerPrefs,
 * the singleton instances and scene objects, ending with an empty Host.exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Coins, obstacles and death, power-ups and props, enemies and combo.</summary>
public class HazardTests : TestWorld
{
    /// <summary>
    /// Both are set by Scene; later asserts read the runner's position, rigidbody and components
    /// through player.
    /// </summary>
    GameObject managers, player;

    // The scene's managers, camera and runner (with the components its prefab holds); DNStart on
    // the first piece of track puts the runner on it and starts the run.
    void Scene(PlatformLink road, GameObject hud = null)
    {
        // The date is written before any manager is created, so it is already stored when the
        // managers start.
        PlayerPrefs.SetString("EndTrainTime", DateTime.Now.ToString()); // trained today: no tutorial
        managers = Make("GameManager", typeof(GameManager), typeof(DataManager), typeof(ValidDatas), typeof(AudioManager),
            typeof(GAMEHUNGLISTENER), typeof(Example), typeof(TrainManager), typeof(InputController), typeof(InputManager),
            typeof(MenuLoader), typeof(PlayingCameraAdjust), typeof(RendererCollision), typeof(ThreeLine_CoinPut),
            typeof(RUNNNERACHIEVEMENTS), typeof(CharacterConfig), typeof(CoinDuplicator), typeof(fadeManager));
        // Empty arrays here and on the next lines give the components configured, zero-length data
        // to iterate over.
        managers.GetComponent<RUNNNERACHIEVEMENTS>().raSetments = new runnerAchiveSetment[0];
        managers.GetComponent<CharacterConfig>().cpConfigs = new CameraPointsConfig[0];
        managers.AddComponent<foreverDataSaver>().addPureData("magnet", "0"); // the magnet prop was bought
        managers.GetComponent<ValidDatas>().texturePathes = new[] { "EN01" };
        managers.GetComponent<ValidDatas>().blade_Kill_Throughs = new[] { 2, 2, 2, 2, 2, 2 };
        managers.GetComponent<ValidDatas>().stuckPuff = Effect(typeof(ParticleSystem));
        // One slot per SoundEffects value, so indexing by any effect stays in range even though
        // every clip is null.
        managers.GetComponent<AudioManager>().effectClips = new AudioClip[Enum.GetValues(typeof(SoundEffects)).Length];
        managers.GetComponent<InputController>().enabled = false; // the run's start enables it
        // The game-over menu is found later by its clone name "640_1136GameOver(Clone)" in the
        // death tests.
        Host.RegisterResource("UI/640_1136UI/640_1136GameOver", Host.NewPrefab("640_1136GameOver"));
        // With no HUD given, a bare prefab is registered so the BattleProp load still finds
        // something.
        Host.RegisterResource("UI/640_1136UI/640_1136BattleProp", hud ?? Host.NewPrefab("640_1136BattleProp"));
        GameObject rig = Make("CameraRig", typeof(CameraController));
        Child(rig, "Main Camera", typeof(Camera), typeof(Camera004Listener)).tag = "MainCamera";
        Child(rig, "SpeedUpPoint", typeof(Camera002Listener)).transform.localPosition = new Vector3(0f, 2f, -3f);
        Make("Dragon", typeof(DragonAutoMove)).transform.position = new Vector3(0f, 50f, -50f);
        // Built by hand so the collider, animation and component order below are fixed before the
        // first frame.
        player = new GameObject("Player") { layer = LayerMask.NameToLayer("Player") };
        player.AddComponent<Rigidbody>().isKinematic = true;
        BoxCollider body = player.AddComponent<BoxCollider>();
        // Size 1×2×1 with the centre at y 1 spans y 0 to 2, so the body stands exactly on the
        // track's top at y 0.
        body.size = new Vector3(1f, 2f, 1f);
        body.center = new Vector3(0f, 1f, 0f);
        // The 0.5 s "attack" clip is what the player's animation can play when it strikes an
        // enemy.
        player.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "attack");
        foreach (Type t in new[] { typeof(PlayerAnimation), typeof(PlayerController), typeof(PlayerControllerHelper),
                 typeof(PlayerPowerUpListener), typeof(CharacterReliveListener), typeof(CharacterLifeListener), typeof(SmoothJump) })
            player.AddComponent(t);
        // The second entry sets absAccelerate 0.5 and absRange 2, matching the lane spacing of 2
        // used by coins and obstacles at x −2.
        player.GetComponent<PlayerControllerHelper>().hmSettings = new[] { new HormoveSettings(), new HormoveSettings { absAccelerate = 0.5f, absRange = 2f } };
        GameObject magnetField = Child(player, "CoinMagnet", typeof(BoxCollider), typeof(CoinMagnetTrigger));
        magnetField.GetComponent<BoxCollider>().isTrigger = true;
        // An 8×4×8 trigger reaches 4 units to each side, so with the runner at x 0 it covers the
        // left lane at x −2.
        magnetField.GetComponent<BoxCollider>().size = new Vector3(8f, 4f, 8f);
        player.GetComponent<PlayerController>().coinMagnetTrigger = magnetField;
        BodyPartTransforms parts = player.AddComponent<BodyPartTransforms>();
        parts.wing = Child(player, "wing");
        // The same transform is assigned to both WingPoint and FXPoint.
        parts.WingPoint = parts.FXPoint = Child(player, "wingPoint").transform;
        parts.handTransform = Child(player, "hand").transform;
        parts.handTransform.localPosition = new Vector3(0f, 1.5f, 0f);
        weaponTaker weapon = player.AddComponent<weaponTaker>();
        weapon.handTransform = parts.handTransform;
        weapon.weaponPref = Host.NewPrefab("Sword");
        weapon.effectPrefab = Effect(typeof(ParticleSystem));
        player.AddComponent<BeingHitEffect>().effectObject = Effect(typeof(NcCurveAnimation));
        // DNStart goes on the road after the managers and runner exist, so when it runs it finds
        // them.
        road.gameObject.AddComponent<DNStart>();
        // Two frames let the new components start before startGame; one more frame lets the
        // started run take effect before the test continues.
        Host.Step(2);
        GameManager.instance.startGame(false);
        Host.Step(1);
    }

    // The in-run HUD menu (BattleProp) as its prefab holds it: the timer list with two slots, the
    // item list with the gold icon, a magnet prop button, the wave button, the kill count, the
    // combo panel and the blood splash.
    static GameObject Hud()
    {
        GameObject hud = Host.NewPrefab("640_1136BattleProp");
        Camera uiCam = Child(hud, "Camera", typeof(Camera)).GetComponent<Camera>();
        // Two timer slots, so one power-up and a second one running at the same time each get
        // their own slot.
        InSceneItemTimeList times = Child(hud, "TimeList", typeof(InSceneItemTimeList)).GetComponent<InSceneItemTimeList>();
        times.iitListeners = new Inscene_Item_TimeListener[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject slot = Child(times.gameObject, "Slot" + i, typeof(UITexture), typeof(Inscene_Item_TimeListener));
            Inscene_Item_TimeListener l = times.iitListeners[i] = slot.GetComponent<Inscene_Item_TimeListener>();
            l.uiTexture = slot.GetComponent<UITexture>();
            l.missingTimeTip = Child(slot, "tip", typeof(UISprite)).GetComponent<UISprite>();
            l.flashEdgeLight = Child(slot, "light", typeof(UISprite)).GetComponent<UISprite>();
            l.animSeriaze = new string[0];
            // Slots are stacked at y 0 and −1, so they sit at distinct positions.
            slot.transform.position = new Vector3(0f, -i, 0f);
        }
        // One tip per PowerUpTypes value, each looked up by the type's own name under "Tips/".
        times.putInfos = Array.ConvertAll((PowerUpTypes[])Enum.GetValues(typeof(PowerUpTypes)),
            t => new powerUpTipInfo { puTypes = t, folderPath = "Tips/", seriazeNames = new[] { t.ToString() } });
        InSceneItemList items = Child(hud, "ItemList", typeof(InSceneItemList)).GetComponent<InSceneItemList>();
        items.uiCam = uiCam;
        items.goldIcon = Child(hud, "Gold", typeof(UISprite), typeof(UIFadeManager)).GetComponent<UIFadeManager>();
        items.sword = Child(hud, "Sword").transform;
        items.positionRecords = new[] { Child(hud, "p0").transform, Child(hud, "p1").transform, Child(hud, "p2").transform };
        GameObject prop = Child(Child(hud, "MagnetSlot"), "Magnet", typeof(UITexture), typeof(UIFadeManager), typeof(clickUseProp));
        clickUseProp magnet = prop.GetComponent<clickUseProp>();
        // The tests store the bought count under this key with "0" appended, as in
        // "prop_magnetCharacter0".
        magnet.refferKey = "prop_magnetCharacter";
        magnet.pTypes = PowerUpTypes.CoinMagnet;
        // A 5 s run: UsingABoughtPropLowersItsCountAndRunsItsTime expects the slot's fill near 0.5
        // after 2.5 s and the magnet off by 5.5 s.
        magnet.lastTime = 5f;
        magnet.animSeriaze = new[] { "magnet" };
        magnet.linkTransferButtons = new UIFadeManager[0];
        magnet.uiTexture = prop.GetComponent<UITexture>();
        magnet.propCountLabel = Child(prop, "count", typeof(UILabel)).GetComponent<UILabel>();
        // The magnet is the only usable item, so the item list holds a single entry.
        items.isiUses = new InSceneItemUse[] { magnet };
        GameObject wave = Child(hud, "Wave", typeof(UITexture), typeof(UIFadeManager), typeof(strategyButtonListener));
        strategyButtonListener sb = wave.GetComponent<strategyButtonListener>();
        sb.animSeriaze = new string[0];
        sb.countLabel = Child(wave, "count", typeof(UILabel)).GetComponent<UILabel>();
        sb.strategyEffect = Host.NewPrefab("WaveBlade");
        // The listener sits on the blade prefab, so each blade the wave button spawns is
        // registered in BLADE_LISTENER.bListenerList.
        sb.strategyEffect.AddComponent<BLADE_LISTENER>();
        Child(hud, "KillCount", typeof(UILabel), typeof(killCountListener));
        hitChainListener chain = Child(hud, "Chain", typeof(UIPanel), typeof(originalUIHint), typeof(hitChainListener)).GetComponent<hitChainListener>();
        chain.uiCam = uiCam;
        for (int d = 0; d < 10; d++) Host.RegisterResource("EL_TXT/" + d, new Texture2D(8, 8)); // the combo digits
        chain.chainCountTransform = Child(chain.gameObject, "count").transform;
        chain.chainTipTransform = Child(chain.gameObject, "HIT").transform;
        // BloodListener and hitChainListener use the same UI camera as the item list.
        BloodListener blood = Child(hud, "Blood", typeof(UIPanel), typeof(BloodListener)).GetComponent<BloodListener>();
        blood.uiCam = uiCam;
        blood.bloodSprite = Child(blood.gameObject, "sprite", typeof(UISprite), typeof(multyTransformConfig)).GetComponent<UISprite>();
        return hud;
    }

    // An obstacle of the given kind standing on the middle lane at z.
    static T Obstacle<T>(float z) where T : Component
    {
        // The object is named after the component type, and its box is a trigger, so the runner
        // passes into it rather than being stopped.
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<BoxCollider>().isTrigger = true;
        // A default 1-unit box centred at y 0.5 spans y 0 to 1, standing on the track top.
        go.transform.position = new Vector3(0f, 0.5f, z);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Wraps a fresh prefab holding the one component the caller's effect field needs.
    /// </summary>
    static GameObject Effect(Type kind)
    {
        GameObject fx = Host.NewPrefab("FX");
        fx.AddComponent(kind);
        return fx;
    }

    // An enemy on the middle lane at z: the root turns out of view when it dies, the body flips
    // its frames, and the hit box below the body is what the runner or a blade strikes.
    static GameObject Enemy(float z)
    {
        GameObject root = new GameObject("Enemy");
        root.transform.position = new Vector3(0f, 0f, z);
        // The root turns itself as it dies, which the enemy tests see as the object being gone
        // later on.
        root.AddComponent<RotateOut>().deadTransform = root.transform;
        GameObject body = Child(root, "body", typeof(MeshRenderer), typeof(EnemyAnimation));
        EnemyAnimation anim = body.GetComponent<EnemyAnimation>();
        anim.frameRenderer = body.renderer;
        anim.deathRenderer = Child(body, "dead", typeof(MeshRenderer)).renderer;
        // An empty frame list gives the animation nothing to flip through.
        anim.animTextures = new Texture[0];
        GameObject hit = Child(body, "hit", typeof(BoxCollider), typeof(EnemyCollisionEvent));
        hit.GetComponent<BoxCollider>().isTrigger = true;
        // The hit box sits at y 1, inside the runner's 0 to 2 body height, so the runner running
        // down the middle lane meets it.
        hit.transform.position = new Vector3(0f, 1f, z);
        return root;
    }

    /// <summary>
    /// Each call instantiates from a freshly made prefab, so every coin starts as its own copy at y
    /// 1.
    /// </summary>
    static GameObject CoinAt(float x, float z)
    {
        GameObject coin = UnityEngine.Object.Instantiate(CoinPrefab());
        coin.transform.position = new Vector3(x, 1f, z);
        return coin;
    }

    // A power-up pick-up on the middle lane; SceneItemListener gives it its one prop.
    static void Pickup(PowerUpTypes type, float z)
    {
        GameObject go = new GameObject("Item", typeof(BoxCollider), typeof(MeshRenderer), typeof(PowerUpObject), typeof(SceneItemListener));
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.transform.position = new Vector3(0f, 1f, z);
        // The one propInfo uses the type's name as its material path and carries the same type as
        // its power-up.
        go.GetComponent<SceneItemListener>().pInfos = new[] { new propInfo { materialPath = type.ToString(), puTypes = type } };
    }

    static GameObject CoinPrefab()
    {
        GameObject coin = Host.NewPrefab("Coin");
        // The coin's layer comes from the "Coin" layer name.
        coin.layer = LayerMask.NameToLayer("Coin");
        coin.AddComponent<BoxCollider>().isTrigger = true;
        coin.AddComponent<CoinObject>();
        coin.transform.position = new Vector3(0f, 1f, 0f);
        return coin;
    }

    // A straight piece of track along +z: walk points face up (their forward is the ground normal).
    static PlatformLink Track(int points)
    {
        GameObject go = new GameObject("Road");
        // For Track(20) the ground is 30 long and centred at z 15, so it spans z 0 to 30, and its
        // top at y 0 sits level with the walk points.
        GameObject ground = Child(go, "ground", typeof(BoxCollider));
        ground.layer = LayerMask.NameToLayer("Protect");
        // The 6-wide ground spans x −3 to 3, under the lanes at x −2 and 0.
        ground.GetComponent<BoxCollider>().size = new Vector3(6f, 1f, points * 1.5f);
        ground.transform.position = new Vector3(0f, -0.5f, points * 0.75f);
        PlatformLink link = go.AddComponent<PlatformLink>();
        // With no exits set here, a piece links on only through what the test sets, such as
        // exitLinks or autoLinkNext.
        link.exits = new Transform[0];
        for (int i = 0; i < points; i++)
        {
            GameObject p = Child(go, "walkGuidar" + i);
            // Points are 1.5 apart, so Track(20) puts them at z 0, 1.5, …, 28.5.
            p.transform.position = new Vector3(0f, 0f, i * 1.5f);
            p.transform.rotation = Quaternion.LookRotation(Vector3.up, Vector3.forward);
            link.walkGuidarPoints.Add(p.transform);
        }
        return link;
    }

    [Fact]
    public void CoinsLaidOnTheTrackAreCollectedByTouch()
    {
        PlatformLink road = Track(20);
        Scene(road);
        // The next piece streams in while the runner runs; it lays its row on the middle lane.
        PlatformLink next = Track(200);
        // At z 28.5 the new piece starts exactly on the first piece's last walk point (19 × 1.5).
        next.transform.position = new Vector3(0f, 0f, 28.5f);
        CoinCreater creater = next.gameObject.AddComponent<CoinCreater>();
        creater.Coins = new List<GameObject> { CoinPrefab() };
        creater.countMin = 1;
        creater.cpStyle = coinPutStyle.MiddleSlotOnly;
        road.exitLinks = new[] { next }; // linked on as PlatformLink streams it
        Host.StepSeconds(1f);
        // The count is taken after 1 s, once the piece has laid its coins, and becomes the number
        // every later total must match.
        int laid = UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)).Length;
        Host.StepSeconds(20f);
        Assert.True(laid >= 2);
        // After 20 s every coin is expected to be collected; the tally is expected both in memory
        // and saved in PlayerPrefs.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)));
        Assert.Equal(laid, DataManager.instance.getTotalCoins());
        Assert.Equal(laid, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MagnetDrawsCoinsFromOtherLanes_DoubleCoinsCountTwice()
    {
        Scene(Track(400), Hud());
        // It lies at x −2, outside the runner's lane, and the magnet is switched on only after the
        // runner has passed z 10.
        GameObject passed = CoinAt(-2f, 10f); // left lane, passed before the magnet
        Host.StepSeconds(1.2f);
        GameManager.instance.activatePowerUp(PowerUpTypes.CoinMagnet, true);
        GameManager.instance.activatePowerUp(PowerUpTypes.None, true); // double coins
        CoinAt(-2f, 30f);
        CoinAt(0f, 40f);
        Host.StepSeconds(2.5f);
        // UnityEngine.Object's bool conversion is false once destroyed, so this checks the passed
        // coin was not collected.
        Assert.True(passed);
        // Two coins taken with double coins on count 2 × 2 = 4.
        Assert.Equal(4, DataManager.instance.getTotalCoins());
        Assert.Equal(1, DataManager.instance.DoubleCoinTime);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void CoinCameraFliesCoinsToTheGoldIcon_ACoinLostInFlightCountsOnce()
    {
        Scene(Track(400), Hud());
        Make("CoinCamera", typeof(Camera), typeof(CoinCameraListener));
        // The piece lies off the run at x 30; only its list ties it to the coin at z 12, which is
        // on the runner's lane.
        PlatformLink piece = Track(10); // a piece beside the run, holding the second coin
        piece.transform.position = new Vector3(30f, 0f, 0f);
        CoinAt(0f, 10f);
        piece.middleCoinList.Add(CoinAt(0f, 12f));
        Host.StepSeconds(1f);
        // With the coin camera present, touched coins are expected not to count until they finish
        // flying.
        Assert.Equal(0, DataManager.instance.getTotalCoins()); // both still on their way
        UnityEngine.Object.Destroy(piece.gameObject); // its coins go with it (ThreeLine_CoinPut)
        // After 3 frames the first coin is expected counted, and after one more second the second
        // too, each only once.
        Host.Step(3);
        Assert.Equal(1, DataManager.instance.getTotalCoins());
        Host.StepSeconds(1f);
        Assert.Equal(2, DataManager.instance.getTotalCoins());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void CableCoinsAreLaidAlongTheCableAndGoWithIt()
    {
        Scene(Track(400));
        PlatformLink cable = Track(10);
        cable.transform.position = new Vector3(30f, 0f, 0f);
        CablePlatformListener hold = cable.gameObject.AddComponent<CablePlatformListener>();
        // 200 points 0.15 apart run from z 0 to 29.85 at height 6 beside the run.
        for (int i = 0; i < 200; i++)
        {
            Transform p = Child(cable.gameObject, "ItemPoint" + i).transform;
            p.position = new Vector3(30f, 6f, i * 0.15f);
            hold.ItemPointList.Add(p);
        }
        CurveCoinCreater creater = cable.gameObject.AddComponent<CurveCoinCreater>();
        creater.Coins = new List<GameObject> { CoinPrefab() };
        creater.countMin = 1;
        creater.countMax = 10;
        Host.StepSeconds(1f);
        CoinObject[] coins = (CoinObject[])UnityEngine.Object.FindObjectsOfType(typeof(CoinObject));
        Assert.NotEmpty(coins);
        foreach (CoinObject coin in coins)
            Assert.InRange(coin.transform.position.y, 4f, 8f); // hanging under the cable, not on the track
        UnityEngine.Object.Destroy(cable.gameObject);
        Host.Step(1);
        // One frame after the cable is destroyed, no coin is expected left anywhere in the scene.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(CoinObject)));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ObstacleHitsTakeLifeAndTheLastEndsTheRun()
    {
        PlayerPrefs.SetInt("BloodCharacter0", 2); // life (2 + 1) * 10
        Scene(Track(400), Hud());
        Obstacle<BarrelListener>(20f);
        Obstacle<CarHurtListener>(50f);
        Host.StepSeconds(2f);
        // Life starts at 30; the test expects 10 after the barrel and 0 after the car.
        Assert.Equal(10, CharacterLifeListener.instance.Life);
        Assert.True(GameManager.instance.isGameActive());
        Host.StepSeconds(2f);
        Assert.Equal(0, CharacterLifeListener.instance.Life);
        // At zero life the runner's helper and input are expected off at once, while the run
        // itself is expected over only a second later.
        Assert.False(PlayerControllerHelper.instance.enabled);
        Assert.False(InputController.instance.enabled);
        Host.StepSeconds(1f);
        Assert.False(GameManager.instance.isGameActive());
        // Unity's bool conversion makes this true only when the game-over clone exists.
        Assert.True(GameObject.Find("640_1136GameOver(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ShieldAbsorbsAHit_TripRopeCostsTen_SpeedBoostPassesUnhurt()
    {
        PlayerPrefs.SetInt("BloodCharacter0", 2);
        Scene(Track(400), Hud());
        PlayerPowerUpListener.instance.speedUpTime = 1f; // as the runner prefab may set it
        Pickup(PowerUpTypes.Invincibility, 10f);
        GameManager.instance.activatePowerUp(PowerUpTypes.CoinMagnet, true);
        // Moved to x −2, this rope is outside the runner's lane, so only the 8-wide magnet field
        // reaches it.
        Obstacle<TripTrigger>(18f).transform.position = new Vector3(-2f, 0.5f, 18f); // only the magnet field reaches it
        Obstacle<BarrelListener>(25f);
        Obstacle<TripTrigger>(40f);
        // By 3.2 s the runner has passed the barrel at 25 and the rope at 40.
        Host.StepSeconds(3.2f);
        // From 30 the test expects the barrel to take only the shield and the middle-lane rope to
        // take 10, leaving 20.
        Assert.Equal(20, CharacterLifeListener.instance.Life); // the barrel took the shield, the rope 10
        Assert.False(PlayerPowerUpListener.instance.isInvincible);
        Assert.True(PlayerPowerUpListener.instance.IsTripping);
        Pickup(PowerUpTypes.SpeedIncrease, 55f);
        Obstacle<BarrelListener>(75f);
        // The speed boost is taken at 55 before the barrel at 75, so life is expected to stay 20.
        Host.StepSeconds(3f);
        Assert.Equal(20, CharacterLifeListener.instance.Life);
        Assert.False(PlayerPowerUpListener.instance.IsTripping);
        Assert.False(PlayerPowerUpListener.instance.isSpeedingUp);
        // Once the boost ends the forward speed limit is expected back at its normal maximum.
        Assert.Equal(PlayerControllerHelper.instance.maxSpeed, PlayerControllerHelper.instance.maxForwardSpeed);
        Assert.Equal(1, DataManager.instance.InvincibleTime);
        Assert.True(GameManager.instance.isGameActive());
        Assert.Empty(Host.exceptions);
    }

    // A cable missed where its piece's ground goes on to the end: the runner hops, lands back on
    // the ground and stays there until the run ends; the cable's relive undoes its slowing once.
    [Fact]
    public void ACableMissedOverGroundHopsOntoItEndsTheRunAndIsUndoneOnlyAtItsOwnRelive()
    {
        PlatformLink road = Track(30);
        road.autoLinkNext = false;
        // The hold point is the piece's last walk point, at z 43.5 (29 × 1.5), while the ground
        // runs on to z 45.
        road.gameObject.AddComponent<CablePlatformListener>().holdTransform = road.walkGuidarPoints[29];
        Scene(road, Hud());
        Host.StepSeconds(4f);
        // The runner is expected to end on the ground surface at about y 0, not above or below it.
        Assert.InRange(player.transform.position.y, -0.05f, 0.3f);
        Assert.False(GameManager.instance.isGameActive());
        Assert.True(GameManager.instance.restartCalled);
        // The expected speed is the slowed one divided by 0.8, so a slowed 8 gives 10.
        float speed = PlayerControllerHelper.instance.maxForwardSpeed / 0.8f;
        GameManager.instance.gameRelive(true);
        Assert.Equal(speed, PlayerControllerHelper.instance.maxForwardSpeed, 4);
        GameManager.instance.gameOver(GameOverType.Pit, false); // then a death elsewhere
        Host.Step(2);
        // The second relive follows a Pit death, and the speed is expected to stay at 10 rather
        // than be divided again to 12.5.
        GameManager.instance.gameRelive(true);
        Assert.Equal(speed, PlayerControllerHelper.instance.maxForwardSpeed, 4);
        Assert.Empty(Host.exceptions);
    }

    // A cliff passed without a jump, a broken road with no ground, a cable reached without a jump
    // over a pit, a broken tube run on its wrong side: the runner falls and the run ends.
    [Theory]
    [InlineData("cliff")]
    [InlineData("broken")]
    [InlineData("cable")]
    [InlineData("tube")]
    public void AFallEndsTheRun(string kind)
    {
        // The cable case needs its hold point at walk point 29, so it uses a 30-point track; the
        // others run 60 points, to z 88.5.
        PlatformLink road = Track(kind == "cable" ? 30 : 60);
        GameObject below = Child(road.gameObject, "below", typeof(BoxCollider));
        below.GetComponent<BoxCollider>().isTrigger = true;
        below.GetComponent<BoxCollider>().size = new Vector3(10f, 50f, 60f);
        // A box 50 high centred at y −30 spans y −55 to −5 and z 15 to 75, so a runner falling off
        // the track ends inside it.
        below.transform.position = new Vector3(0f, -30f, 45f);
        Transform ground = road.transform.Find("ground");
        if (kind == "broken" || kind == "cable") // the ground stops short of the path's end
        {
            ground.GetComponent<BoxCollider>().size = new Vector3(6f, 1f, 20f);
            // The shortened ground spans z 0 to 20, so beyond it the runner has nothing under it.
            ground.position = new Vector3(0f, -0.5f, 10f);
        }
        if (kind == "cable")
        {
            road.autoLinkNext = false;
            road.gameObject.AddComponent<CablePlatformListener>().holdTransform = road.walkGuidarPoints[29];
            // Only in this case does the box below the track get a DeathTrigger; the assert on
            // DeathTrigger.dTrigger at the end depends on that.
            below.AddComponent<DeathTrigger>();
        }
        else if (kind == "tube")
        {
            BrokenTubeListner tube = road.gameObject.AddComponent<BrokenTubeListner>();
            // Only the left side is whole, and the runner stays on the middle lane.
            tube.vProach = visibleProach.Left; // whole on the left only
            tube.safeAngle = 1f;
            tube.safeRenderer = Child(road.gameObject, "safe", typeof(MeshRenderer)).renderer;
            tube.safeRenderer.enabled = false;
            // The box is moved onto the path at z 20 and shrunk to 1 unit, so the runner passes
            // through it as it enters the tube.
            below.transform.position = new Vector3(0f, 1f, 20f);
            below.GetComponent<BoxCollider>().size = Vector3.one;
            below.AddComponent<BrokenTrigger>().btType = BrokenTubeType.Enter;
        }
        else
        {
            // The relive point is walk point 5, at z 7.5.
            below.AddComponent<CliffPointGetter>().relivePoint = road.walkGuidarPoints[5];
            if (kind == "cliff")
            {
                road.gameObject.AddComponent<CliffLitener>();
                // The jump starts at walk point 20 (z 30) and connects at point 30 (z 45); with no
                // jump made the runner drops into the box below.
                road.startJumpTrigger = road.walkGuidarPoints[20];
                road.endJumpConnect = road.walkGuidarPoints[30];
            }
            else
            {
                BrokenRoadListener broken = road.gameObject.AddComponent<BrokenRoadListener>();
                broken.safeRenderer = Child(road.gameObject, "safe", typeof(MeshRenderer)).renderer;
                broken.safeRenderer.enabled = false;
                broken.safeCollider = broken.safeRenderer.gameObject.AddComponent<BoxCollider>();
                // The normal ground collider and a separate safe collider are both handed to the
                // listener.
                broken.normalCollider = ground.collider;
            }
        }
        Scene(road, Hud());
        Host.StepSeconds(6f);
        if (kind == "tube")
            Assert.False(player.rigidbody.isKinematic); // let go to fall out of the tube
        else
        {
            // Below −5 is inside the box under the track, so the runner really fell.
            Assert.True(player.transform.position.y < -5f);
            Assert.True(player.GetComponent<PlayerAnimation>().isDeathClip);
        }
        Assert.False(GameManager.instance.isGameActive());
        Assert.True(GameObject.Find("640_1136GameOver(Clone)"));
        // Only the cable case set a DeathTrigger, so only there is DeathTrigger.dTrigger expected
        // to be non-null.
        Assert.Equal(kind == "cable", DeathTrigger.dTrigger != null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void UsingABoughtPropLowersItsCountAndRunsItsTime()
    {
        PlayerPrefs.SetInt("prop_magnetCharacter0", 2);
        Scene(Track(400), Hud());
        GameObject prop = GameObject.Find("Magnet");
        // A click is expected to lower the stored count from 2 to 1 and update the count label to
        // match.
        Host.Click(prop);
        Host.Step(2);
        Assert.Equal(1, PlayerPrefs.GetInt("prop_magnetCharacter0"));
        Assert.Equal("1", prop.transform.Find("count").GetComponent<UILabel>().text);
        Assert.True(PlayerPowerUpListener.instance.IsMagneting);
        Assert.True(GameObject.Find("CoinMagnet").activeSelf);
        Assert.True(InSceneItemTimeList.instance.iitListeners[0].isUsing);
        Assert.Equal(1, DataManager.instance.MagnetTime);
        Host.StepSeconds(2.5f);
        // Half of the prop's 5 s has passed, so the fill is expected within 0.45 to 0.55.
        Assert.InRange(InSceneItemTimeList.instance.iitListeners[0].missingTimeTip.fillAmount, 0.45f, 0.55f);
        Host.StepSeconds(3f);
        Assert.False(PlayerPowerUpListener.instance.IsMagneting);
        // 5.5 s after the click the 5 s magnet is expected over and its trigger object inactive.
        Assert.False(player.transform.Find("CoinMagnet").gameObject.activeSelf);
        Assert.False(InSceneItemTimeList.instance.iitListeners[0].isUsing);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PropRefusedWhileItsPowerUpRuns_TheLastOneLeavesTheBar()
    {
        PlayerPrefs.SetInt("prop_magnetCharacter0", 2);
        Scene(Track(600), Hud());
        GameObject prop = GameObject.Find("Magnet");
        Host.Click(prop);
        Host.Step(2);
        // Clicked again within the 5 s the magnet runs; the count is expected to stay at 1.
        Host.Click(prop); // the magnet still runs: refused
        Host.Step(2);
        Assert.Equal(1, PlayerPrefs.GetInt("prop_magnetCharacter0"));
        Host.StepSeconds(5.5f);
        Host.Click(prop);
        // After 2 + 5.5 s the first magnet is over, so this click is expected to use the last
        // prop.
        Host.Step(5);
        Assert.Equal(0, PlayerPrefs.GetInt("prop_magnetCharacter0"));
        Assert.True(PlayerPowerUpListener.instance.IsMagneting);
        // Scene stored "magnet" under "0"; with no props left that list is expected empty and the
        // prop's slot removed.
        Assert.Empty(foreverDataSaver.getMyDataSaver().getDataList("0"));
        Assert.False(GameObject.Find("MagnetSlot"));
        Assert.Equal(2, DataManager.instance.MagnetTime);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APowerUpTakenAgainRunsOnForTheAddedTime_AShieldOrBoostEndsOnTime()
    {
        Scene(Track(900), Hud());
        PlayerPowerUpListener ppu = PlayerPowerUpListener.instance;
        GameObject shield = PlayerController.instance.invincibleEffect = new GameObject("Shield");
        GameObject boost = PlayerController.instance.speedUpEffect = new GameObject("Boost");
        GameObject field = PlayerController.instance.coinMagnetTrigger;
        // All three power-ups last 2 s, which sets the timing below.
        ppu.defineTime = ppu.magnetTime = ppu.speedUpTime = 2f;
        PowerUpTypes[] both = { PowerUpTypes.Invincibility, PowerUpTypes.CoinMagnet };
        foreach (PowerUpTypes t in both) GameManager.instance.activatePowerUp(t, true);
        Host.StepSeconds(1f);
        // First taken at 0 s and ending at 2 s, each is taken again at 1 s, so it should now end
        // at 4 s.
        foreach (PowerUpTypes t in both) GameManager.instance.activatePowerUp(t, true); // 2 s more each
        Host.StepSeconds(2.5f);
        // At 3.5 s both are expected still running and their effect objects active.
        Assert.True(ppu.isInvincible && shield.activeSelf && ppu.IsMagneting && field.activeSelf);
        Host.StepSeconds(1f);
        // At 4.5 s both are expected over.
        Assert.False(ppu.isInvincible || shield.activeSelf || ppu.IsMagneting || field.activeSelf);

        GameManager.instance.activatePowerUp(PowerUpTypes.SpeedIncrease, true);
        Host.StepSeconds(1f);
        // The boost from 0 s ends at 2 s; taking it again at 1 s moves the end to 4 s, and the 1 s
        // ramp moves it to 5 s.
        GameManager.instance.activatePowerUp(PowerUpTypes.SpeedIncrease, true);
        // The shield taken at 1 s lasts 2 s, so it ends at 3 s.
        GameManager.instance.activatePowerUp(PowerUpTypes.Invincibility, true);
        ppu.activatePowerUp(PowerUpTypes.SpeedUpValueOnly, 1f); // a sprint ramp: its second joins the boost
        Host.StepSeconds(2.5f);
        // The check falls at 3.5 s, before the boost's end at 5 s but after the shield's end at 3
        // s.
        Assert.True(ppu.isSpeedingUp && boost.activeSelf);
        Assert.False(ppu.isInvincible || shield.activeSelf); // its 2 s are over, though the boost runs
        Host.StepSeconds(2f);
        // At 5.5 s the boost is expected over, along with its effect object and the helper's
        // autoAction.
        Assert.False(ppu.isSpeedingUp || boost.activeSelf || PlayerControllerHelper.instance.autoAction);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APropClickedBeforeTheTimerListWakesIsUsedOnTheNextFrame()
    {
        PlayerPrefs.SetInt("prop_magnetCharacter0", 2);
        Scene(Track(400), Hud());
        InSceneItemTimeList times = InSceneItemTimeList.instance;
        // The instance is cleared only during the click and restored right after, so the click
        // finds no timer list.
        InSceneItemTimeList.instance = null;
        Host.Click(GameObject.Find("Magnet"));
        InSceneItemTimeList.instance = times;
        // The count is expected to drop to 1 within the following frames, once the timer list
        // instance is back.
        Host.Step(3);
        Assert.Equal(1, PlayerPrefs.GetInt("prop_magnetCharacter0"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RunnerStrikesEnemies_KillCountAndComboRise()
    {
        Scene(Track(400), Hud());
        GameObject first = Enemy(20f), second = Enemy(24f);
        // The second enemy has no death renderer, so its death must still go through.
        second.transform.Find("body").GetComponent<EnemyAnimation>().deathRenderer = null;   // one drawn without a death frame
        Host.StepSeconds(1.8f);
        // The enemies at 20 and 24 are both expected struck within 1.8 s, showing 2 on the kill
        // label and the combo panel fully visible.
        Assert.Equal(2, DataManager.instance.KillCount);
        Assert.Equal("2", GameObject.Find("KillCount").GetComponent<UILabel>().text);
        Assert.Equal(1f, hitChainListener.getMyChainListener().GetComponent<UIPanel>().alpha);
        Host.StepSeconds(2.5f);
        Assert.False(first);
        Assert.False(second);
        // 2.5 s later both enemies are expected destroyed and the combo panel faded to alpha 0.
        Assert.Equal(0f, hitChainListener.getMyChainListener().GetComponent<UIPanel>().alpha);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void OnADoubleSizeScreenTheComboEndsAtItsPoint()
    {
        // 1280×2272 is twice 640×1136, so the expected rate is 2.
        Host.SetScreen(1280, 2272);
        GameObject hud = Hud();
        hud.transform.Find("Camera").GetComponent<Camera>().orthographic = true;
        // The mask prefab is registered under the 640×1136 path the test expects the loader to use
        // at this size.
        Host.RegisterResource("UI/640_1136UI/640_1136Mask", Host.NewPrefab("640_1136Mask"));
        Scene(Track(400), hud);
        Make("MajorUI", typeof(UIPanel), typeof(startGameMenuManager)).GetComponent<startGameMenuManager>().hidePanels = new UIPanel[0];
        Enemy(20f); Enemy(24f);
        Host.StepSeconds(1.8f);
        Assert.Equal(2, MenuLoader.currentRate); // the mask came from the half-size set
        hitChainListener chain = hitChainListener.getMyChainListener();
        // The private ouInfoList field of originalUIHint is read by reflection to get the rects of
        // the digits it draws.
        var digits = (System.Collections.IList)typeof(originalUIHint).GetField("ouInfoList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(originalUIHint.getMyUIHint());
        Rect last = ((originalUIInfo)digits[digits.Count - 1]).rect;
        // The count transform's screen x is expected to equal the last digit rect's x plus its
        // width × (1 − edge), compared to 3 decimal places.
        Assert.Equal(chain.uiCam.WorldToScreenPoint(chain.chainCountTransform.position).x, last.x + last.width * (1f - chain.edge), 3);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WaveButtonSendsABladeThroughEnemiesUpToItsLimit()
    {
        Scene(Track(400), Hud());
        Host.StepSeconds(1f);
        float z = player.transform.position.z;
        // The three enemies are placed 8, 10 and 14 ahead of wherever the runner is after 1 s.
        GameObject a = Enemy(z + 8f), b = Enemy(z + 10f), c = Enemy(z + 14f);
        Host.Click(GameObject.Find("Wave"));
        Host.StepSeconds(0.5f);
        // Scene set every blade_Kill_Throughs entry to 2, and the blade is expected to kill only
        // the first two enemies.
        Assert.Equal(2, DataManager.instance.KillCount);
        Assert.Equal(2, DataManager.instance.WaveCount);
        Assert.Equal("2", GameObject.Find("Wave").transform.Find("count").GetComponent<UILabel>().text);
        // The filter keeps only blades not yet destroyed, so this expects every spawned blade gone
        // within 0.5 s.
        Assert.Empty(BLADE_LISTENER.bListenerList.FindAll(x => x));
        // The third enemy's body is expected to survive, past the blade's limit.
        Assert.True(c.transform.Find("body"));
        Assert.Empty(Host.exceptions);
    }
}
