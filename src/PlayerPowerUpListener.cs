/*
 * Runs the player's timed power-ups (speed boost, shield, coin magnet), coin doubling and the trip
 * slowdown. activatePowerUp derives a duration from the item's stored upgrade level and, once the
 * in-scene item list allows it, starts a coroutine per effect. Each coroutine adds its time to
 * that effect's total and counts a passed time upward while the game is active and not paused, so
 * activating again mid-run extends the same total. When the count reaches the total, the coroutine
 * zeroes both timers and calls stopPowerUp, which clears the flag and tells PlayerController to
 * switch the effect off. GameOver disables input and control, and the relive event turns them back
 * on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class parentInfo {
    public Transform parentTransform;
    public Vector3 localPosition;
    public Vector3 localEulerAngles;
}

public class PlayerPowerUpListener : MonoBehaviour {

    public static PlayerPowerUpListener instance;

    public string refferKey = "Character";
    public float lastTime = 10.0f;
    public float speedUpTime = 10.0f;
    public string speedUpItem = "skill_speed0";
    public float speedLvupKey = 1.5f;

    public float defineTime = 10.0f;
    public string defineItem = "skill_shield0";
    public float defineLvupKey = 1.5f;

    public float magnetTime = 10.0f;
    public string magnetItem = "skill_magnet0";
    public float magnetLvupKey = 1.5f;

    public float tripTime = 60.0f;
    public float dangerousDistance = 4.0f;
    public float speedUpKey = 1.1f;

    /// <summary>
    /// For each effect, passed and total time feed mtPercent; a total of 0 means the effect is
    /// idle.
    /// </summary>
    float speedUp_Total_Time, speedUp_Passed_Time;
    float define_Total_Time, define_Passed_Time;
    float magnet_Total_Time, magnet_Passed_Time;

    [HideInInspector]
    public bool freezeSpeedUp = false;

    float tripTotalTime = 1.0f;
    bool isSpeedIncreasing, isSpeedValueUp, isDefining, isMagneting, isCoinDouble, isTripping, gameOver, isPausing;
    float tripDuration;
    int CharacterId;

    /// <summary>
    /// Remaining fraction of an effect's time: a total of 12 with 3 passed gives 0.75; idle effects
    /// and other types give 0.
    /// </summary>
    public float mtPercent(PowerUpTypes pTypes) {
        if(pTypes == PowerUpTypes.CoinMagnet) {
            if(magnet_Total_Time == 0) {
                return 0;
            }

            return (magnet_Total_Time - magnet_Passed_Time)/magnet_Total_Time;
        }

        if(pTypes == PowerUpTypes.Invincibility) {
            if(define_Total_Time == 0) {
                return 0;
            }

            return (define_Total_Time - define_Passed_Time)/define_Total_Time;
        }

        if(pTypes == PowerUpTypes.SpeedIncrease) {
            if(speedUp_Total_Time == 0) {
                return 0;
            }

            return (speedUp_Total_Time - speedUp_Passed_Time)/speedUp_Total_Time;
        }

        return 0;
    }

    public bool coinDouble {
        get {
            return isCoinDouble;
        }
    }

    public bool IsTripping {
        get {
            return isTripping;
        }
    }

    public bool isSpeedingUp {
        get {
            return isSpeedIncreasing;
        }
    }

    public bool isSpeedingValueUp {
        get {
            return isSpeedValueUp;
        }
    }

    public bool isInvincible {
        get {
            return isDefining;
        }
    }

    public bool IsMagneting {
        get {
            return isMagneting;
        }
    }

    PlayerControllerHelper pcHelper {
        get {
            return PlayerControllerHelper.instance;
        }
    }

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        CharacterReliveListener.instance.rEvent += Relive;

        GameManager.instance.onPauseGame += OnPauseGame;
        CharacterId = DataManager.instance.getSelectedCharacter();
    }

    // Update is called once per frame
    void Update() {
        if(ChaseController.instance != null) {
            // The chase controller runs only while the player is above a platform and not jumping.
            ChaseController.instance.enabled = PlayerControllerHelper.instance.AbovePlat && !PlayerControllerHelper.instance.IsJumping;
        }

        // When a boost and a trip overlap, the untyped stop ends the trip (and coin doubling) but
        // leaves the boost on; the activation that follows then extends the running boost by a
        // full upgraded duration.
        if(isSpeedIncreasing && isTripping) {
            stopPowerUp();
            activatePowerUp(PowerUpTypes.SpeedIncrease);
        }
    }

    public void activatePowerUp(PowerUpTypes pTypes) {
        // Types outside the switch keep lastTime and the speed item's upgrade key.
        float lTime = lastTime;
        string itemName = "skill_speed0";
        float lvUpKey = 1.5f;
        switch(pTypes) {
            case PowerUpTypes.CoinMagnet:
                lTime = magnetTime;
                itemName = magnetItem;
                lvUpKey = magnetLvupKey;
                break;
            case PowerUpTypes.Invincibility:
                lTime = defineTime;
                itemName = defineItem;
                lvUpKey = defineLvupKey;
                break;
            case PowerUpTypes.SpeedIncrease:
                lTime = speedUpTime;
                itemName = speedUpItem;
                lvUpKey = speedLvupKey;
                break;
        }

        int characterIndex = DataManager.instance.getSelectedCharacter();
        // A 10-second speed boost with key 1.5 at upgrade level 2 lasts 10 + 1.5*2 = 13 seconds.
        int upgradeLevel = PlayerPrefs.GetInt(itemName+refferKey+characterIndex,0);
        lTime += lvUpKey*upgradeLevel;

        activatePowerUp(pTypes,lTime);
    }

    public void activatePowerUp(PowerUpTypes pTypes,float lTime) {
        // PlayerController is notified before any check below, including activations that end up
        // deferred and repeated later.
        PlayerController.instance.activatePowerUp(pTypes);

        // These stop an earlier run of their own but leave a running full boost on.
        if(pTypes == PowerUpTypes.SpeedUpStateOnly) {
            if(!isSpeedIncreasing) stopPowerUp(PowerUpTypes.SpeedIncrease);
            StartCoroutine(speedInCrease(lTime,speedUpType.StateOnly));
        }

        if(pTypes == PowerUpTypes.SpeedUpValueOnly) {
            if(!isSpeedIncreasing) stopPowerUp(PowerUpTypes.SpeedIncrease);
            isSpeedValueUp = true;
            StartCoroutine(speedInCrease(lTime,speedUpType.ValueOnly));
        }

        InSceneItemTimeList iitList = InSceneItemTimeList.instance;

        // Without the item list, the remaining types, coin doubling included, are ignored.
        if(!iitList) {
            return;
        }

        if(pTypes == PowerUpTypes.SpeedIncrease) {
            if(!isSpeedIncreasing) {
                // When CanUseItem is false, lateActivePowerUp retries this same activation once
                // the list allows it.
                if(iitList.CanUseItem) {
                    isSpeedIncreasing = true;
                    StartCoroutine(speedInCrease(lTime));
                    iitList.addItem(pTypes);
                }else {
                    StartCoroutine(lateActivePowerUp(pTypes,lTime));
                }
            }else {
                // Re-activating stops the current run and then adds lTime to the remaining total,
                // because the stop doesn't reset the timers; the flag and the controller effect
                // that the stop turned off are put back.
                stopPowerUp(pTypes);
                isSpeedIncreasing = true;
                PlayerController.instance.activatePowerUp(pTypes);
                StartCoroutine(speedInCrease(lTime));
            }
        }

        if(pTypes == PowerUpTypes.Invincibility) {
            if(!isDefining) {
                if(iitList.CanUseItem) {
                    isDefining = true;
                    StartCoroutine(define(lTime));
                    iitList.addItem(pTypes);
                }else {
                    StartCoroutine(lateActivePowerUp(pTypes,lTime));
                }
            }else {
                // This stop also zeroes the timers, and the define already running would then end
                // the shield early; they are put back so lTime is added to the remaining total.
                float passedTime = define_Passed_Time, totalTime = define_Total_Time;
                stopPowerUp(pTypes);
                define_Passed_Time = passedTime;
                define_Total_Time = totalTime;
                isDefining = true;
                PlayerController.instance.activatePowerUp(pTypes);
                StartCoroutine(define(lTime));
            }
        }

        if(pTypes == PowerUpTypes.CoinMagnet) {
            if(!isMagneting) {
                if(iitList.CanUseItem) {
                    isMagneting = true;
                    StartCoroutine(magnet(lTime));
                    iitList.addItem(pTypes);
                }else {
                    StartCoroutine(lateActivePowerUp(pTypes,lTime));
                }
            }else {
                stopPowerUp(pTypes);
                isMagneting = true;
                PlayerController.instance.activatePowerUp(pTypes);
                StartCoroutine(magnet(lTime));
            }
        }

        if(pTypes == PowerUpTypes.None) {
            // Coin doubling has no timer; it stays on until stopPowerUp is called with no type,
            // which tripProc also does.
            if(!isCoinDouble) {
                isCoinDouble = true;
                DataManager.instance.DoubleCoin();
            }
        }
    }

    void OnPauseGame(bool paused) {
        isPausing = paused;
    }

    IEnumerator lateActivePowerUp(PowerUpTypes pTypes,float lTime) {
        InSceneItemTimeList iitList = InSceneItemTimeList.instance;

        while(iitList && !iitList.CanUseItem) yield return null;

        // The wait ends either when items become usable or when the list is destroyed; in the
        // second case the activation is dropped.
        if(!iitList) yield break;

        activatePowerUp(pTypes,lTime);
    }

    IEnumerator speedInCrease(float lTime,speedUpType suType = speedUpType.All) {

        if(suType != speedUpType.StateOnly) {
            DataManager.instance.SpeedUp();
        }

        // Starting from the current passed time lets an extension continue the existing count
        // rather than restart it.
        float preTime = speedUp_Passed_Time;
        speedUp_Total_Time += lTime;

        float fv_Switch_Time = ValidDatas.instance.timeTo_FV_SU;
        float fv_Back_Time = ValidDatas.instance.timeBackFromSpeedUp;

        Camera004Listener c4Listener = Camera004Listener.instance_004;

        // The camera switches in only for a fresh boost that changes speed, not for an extension
        // or a state-only boost.
        if(preTime == 0 && suType != speedUpType.StateOnly) {
            if(PlaneListener.instance) {
                Transform planeSpeedUpPoint = BodyPartTransforms.instance.planeSpeedUpPoint;
                c4Listener.SwitchCameraPoint(fv_Switch_Time,planeSpeedUpPoint);
            }else {
                c4Listener.EnterSpeedUp(fv_Switch_Time);
            }
        }

        while(preTime < speedUp_Total_Time) {
            while(isPausing) yield return null;
            while(!GameManager.instance.isGameActive()) yield return null;

            // During a relive, counting holds while the fly-over spell reports the player on the
            // wall.
            if(flyOverTriggerListener.fotListener && CharacterReliveListener.instance.isReliving) {
                flyOverTriggerListener fotListener = flyOverTriggerListener.fotListener;
                flyOver_RoutineSpell forSpell = fotListener.forSpell;

                while(forSpell.isOnTheWall()) {
                    yield return null;
                }
            }

            // freezeSpeedUp holds both the speed override and the countdown without ending the
            // loop.
            if(!freezeSpeedUp) {
                if(suType != speedUpType.StateOnly) {
                    pcHelper.maxForwardSpeed = PlaneListener.instance ? PlaneListener.instance.powerUpSpeed : pcHelper.powerUpSpeed;
                }

                speedUp_Passed_Time = preTime;

                if(suType == speedUpType.All) {
                    pcHelper.autoAction = true;
                }

                // Progress is one fixed step per rendered frame: with fixedDeltaTime 0.02, a
                // 10-second total ends after 500 frames, whatever the frame rate.
                preTime += Time.fixedDeltaTime;

                // Inside the last fv_Back_Time of the total, the camera eases back; this runs on
                // every frame of that window.
                if(preTime>(speedUp_Total_Time-fv_Back_Time) && c4Listener.enabled && suType != speedUpType.StateOnly) {
                    if(PlaneListener.instance) {
                        Transform planeMovePoint = BodyPartTransforms.instance.takePlaneCameraPoint;
                        c4Listener.SwitchCameraPoint(fv_Back_Time,planeMovePoint);
                    }else {
                        c4Listener.exitSpeedUpCamera(fv_Back_Time);
                    }
                }
            }

            yield return null;
        }

        // Zeroing before the stop makes mtPercent report 0, and a later boost counts as fresh and
        // switches the camera in again.
        speedUp_Passed_Time = 0;
        speedUp_Total_Time = 0;
        stopPowerUp(PowerUpTypes.SpeedIncrease);
    }

    /// <summary>
    /// Ends a boost at once, easing the camera back over the switch-in time instead of the usual
    /// back time.
    /// </summary>
    public void exitSpeedUp() {
        if(!isSpeedingUp) return;

        Camera004Listener.instance_004.exitSpeedUpCamera(ValidDatas.instance.timeTo_FV_SU);
        speedUp_Passed_Time = 0;
        speedUp_Total_Time = 0;
        stopPowerUp(PowerUpTypes.SpeedIncrease);
    }

    /// <summary>
    /// Shield timer; it counts the same way as the speed boost but has no camera or speed changes.
    /// </summary>
    IEnumerator define(float lTime) {
        DataManager.instance.Invincible();

        float preTime = define_Passed_Time;
        define_Total_Time += lTime;

        while(preTime < define_Total_Time) {
            while(isPausing) yield return null;
            while(!GameManager.instance.isGameActive()) yield return null;

            define_Passed_Time = preTime;
            preTime += Time.fixedDeltaTime;

            yield return null;
        }

        define_Passed_Time = 0;
        define_Total_Time = 0;
        stopPowerUp(PowerUpTypes.Invincibility);
    }

    /// <summary>
    /// Magnet timer; same counting, ended through stopPowerUp with CoinMagnet.
    /// </summary>
    IEnumerator magnet(float lTime) {
        DataManager.instance.Magnet();

        float preTime = magnet_Passed_Time;
        magnet_Total_Time += lTime;

        while(preTime < magnet_Total_Time) {
            while(isPausing) yield return null;
            while(!GameManager.instance.isGameActive()) yield return null;

            magnet_Passed_Time = preTime;
            preTime += Time.fixedDeltaTime;

            yield return null;
        }

        magnet_Passed_Time = 0;
        magnet_Total_Time = 0;
        stopPowerUp(PowerUpTypes.CoinMagnet);
    }

    /// <summary>
    /// Each timed effect ends only when its own type is passed; a running trip ends on any call,
    /// and coin doubling ends only with the default None.
    /// </summary>
    public void stopPowerUp(PowerUpTypes pType = PowerUpTypes.None) {
        if(gameOver) return;

        if(isSpeedIncreasing && pType == PowerUpTypes.SpeedIncrease) {
            pcHelper.autoAction = false;

            isSpeedIncreasing = false;
            
            pcHelper.FixSpeed();
            PlayerController.instance.activatePowerUp(PowerUpTypes.SpeedIncrease,false);
        }

        // Value-only boosts set isSpeedValueUp without isSpeedIncreasing, so they are cleared here
        // separately.
        if(isSpeedValueUp && pType == PowerUpTypes.SpeedIncrease) {
            isSpeedValueUp = false;

            pcHelper.FixSpeed();
            PlayerController.instance.activatePowerUp(PowerUpTypes.SpeedIncrease,false);
        }

        // The trip restores the dragon's speed and the player's speed and plays the dragon's
        // scream.
        if(isTripping) {           
            DragonAutoMove.dam_Instance.resetSpeed();
            AudioManager.instance.playSoundEffect(SoundEffects.DragonScream,false);
            isTripping = false;

            pcHelper.FixSpeed();
        }

        if(isDefining && pType == PowerUpTypes.Invincibility) {
            // A stop while a speed boost is running keeps invincibility, unless its time has run
            // out (define zeroes the total before it stops).
            if(isSpeedingUp && define_Total_Time != 0) return;

            define_Passed_Time = 0;
            define_Total_Time = 0;
            isDefining = false;
            PlayerController.instance.activatePowerUp(PowerUpTypes.Invincibility,false);
        }
        
        if(isMagneting && pType == PowerUpTypes.CoinMagnet) {
            isMagneting = false;
            PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet,false);
        }

        if(isCoinDouble && pType == PowerUpTypes.None) {
            isCoinDouble = false;
        }
    }

    void OnDestroy() {
        GameManager.instance.onPauseGame -= OnPauseGame;
    }

    /// <summary>
    /// A trip while shielded only spends the shield, and a trip during a boost is ignored.
    /// Otherwise the player slows down and tripTime is added to tripDuration; the first trip starts
    /// tripProc and resets the dragon if life remains, and later ones speed the dragon up.
    /// </summary>
    public void Trip() {
        if(isDefining) {
            stopPowerUp(PowerUpTypes.Invincibility);
            return;
        }

        if(isSpeedIncreasing) {
            return;
        }
        CameraController.instance.shakeHorizontal();

        pcHelper.maxForwardSpeed = PlaneListener.instance ? PlaneListener.instance.tripSpeed : pcHelper.tripSpeed;

        // With tripTime 60, a second trip during the first raises tripDuration to 120, and the
        // running tripProc reads the new value on its next frame.
        tripDuration += tripTime;
        if(!isTripping) {
            isTripping = true;

            if(CharacterLifeListener.instance.Life != 0) {
                DragonAutoMove.dam_Instance.ResetDragon();
            }

            StartCoroutine(tripProc());
        }else {
            DragonAutoMove.dam_Instance.speedUp();
        }
    }

    IEnumerator tripProc() {
        float preTime = 0;

        // Unlike the power-up timers, the trip counts down while the game is inactive, holding
        // only for pause.
        while(preTime < tripDuration) {
            while(isPausing) yield return null;

            preTime += Time.fixedDeltaTime;

            yield return null;
        }

        while(gameOver) yield return null;

        // The untyped stop ends the trip and coin doubling; tripDuration is then cleared for the
        // next trip.
        stopPowerUp();
        tripDuration = 0;
    }

    public void GameOverTrigger() {
        StartCoroutine(GameOver());
    }

    /// <summary>
    /// Freezes input, movement and camera, plays the duck-obstacle death on the player and the
    /// chaser, vibrates on devices, and restarts the game after one second.
    /// </summary>
    IEnumerator GameOver() {
        InputController.instance.enabled = false;
        InputController.instance.StopAllCoroutines();
        PlayerControllerHelper.instance.enabled = false;
        CameraController.instance.enabled = false;

        GetComponent<PlayerAnimation>().gameOver(GameOverType.DuckObstacle);

        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            Handheld.Vibrate();
        }

        if(ChaseController.instance != null) {
            ChaseController.instance.gameOver(GameOverType.DuckObstacle);
            ChaseController.instance.enabled = false;
        }

        yield return new WaitForSeconds(1.0f);
        GameManager.instance.restartGame();
    }

    /// <summary>
    /// Subscribed to the revive event in Start, so it runs whenever CharacterReliveListener fires
    /// rEvent.
    /// </summary>
    public void Relive() {
        gameOver = false;

        InputController.instance.enabled = true;
        PlayerControllerHelper.instance.enabled = true;

        // A player attached to a parent idles instead of running.
        if(transform.parent == null) {
            GetComponent<PlayerAnimation>().run();
        }else {
            GetComponent<PlayerAnimation>().idle();
        }

        if(ChaseController.instance != null) {
            ChaseController.instance.gameOver(GameOverType.Quit);
            ChaseController.instance.enabled = true;
        }
    }
}
