/*
 * Runs the player's revive sequence. Update remembers the last non-null platform in currentLink.
 * Relive starts a coroutine that fires rEvent, sends the player back through the relive point
 * getter if one was set (otherwise waits a second), and waits for the countdown on the hang
 * listener to start and then finish. It then grants a 2.5-second speed boost, and isReliving
 * reports true only while that boost runs.
 */
using UnityEngine;
using System.Collections;

public class ReliveInfo {
    public int rpIndex;
    public PlatformLink rpLink;
}

public class CharacterReliveListener : MonoBehaviour {

    public static CharacterReliveListener instance;

    ReliveInfo rInfo;
    RelivePointGetter _rpGetter;
    [HideInInspector]
    public PlatformLink currentLink;
    bool isRelive;

    public delegate void ReliveEvent();
    public event ReliveEvent rEvent;

    public bool isReliving {
        get {
            return isRelive;
        }
    }

    public RelivePointGetter currentRpGetter {
        get {
            return _rpGetter;
        }
    }

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        // With an empty handler subscribed, rEvent is non-null once Start has run, so the bare
        // rEvent() call in lateDiscount doesn't throw when nothing else subscribed.
        rEvent += EmptyMethod;
    }

    public void EmptyMethod() {

    }

    public void setReliveInfo(RelivePointGetter rpGetter) {
        _rpGetter = rpGetter;
    }

    // Update is called once per frame
    void Update() {
        if(PlayerControllerHelper.instance.CurrentPlatform != null) {
            currentLink = PlayerControllerHelper.instance.CurrentPlatform;
        }
    }

    public void Relive() {
        StartCoroutine(lateDiscount());
    }

    IEnumerator lateDiscount() {
        // Until Update has seen a platform, a relive request does nothing.
        if(!currentLink) yield break;

        rEvent();

        PlayerAnimation.freezeClip = false;
        GameManager.instance.restartCalled = false;

        PlayerAnimation pAnim = GetComponent<PlayerAnimation>();
        pAnim.run();
        
        PlayerPowerUpListener.instance.stopPowerUp();

        if(_rpGetter) {
            _rpGetter.GoBack();
        }else {
            yield return new WaitForSeconds(1.0f);
        }

        while(_rpGetter && _rpGetter.isGoing) yield return null;

        GameManager.instance.gameRelive();

        GAMEHUNGLISTENER.instance.DiscountTime();

        // The coroutine waits first for counting to begin and then for it to end, so it continues
        // only after a full countdown has run.
        while(!GAMEHUNGLISTENER.instance.isDiscounting) {
            yield return null;
        }

        while(GAMEHUNGLISTENER.instance.isDiscounting) {
            yield return null;
        }
        
        CameraController.instance.enabled = true;

        while(!InSceneItemTimeList.instance) yield return null;

        // PlayerPowerUpListener reads this flag while the boost below runs, to hold its countdown
        // while the fly-over spell is on the wall.
        isRelive = true;

        PlayerPowerUpListener.instance.activatePowerUp(PowerUpTypes.SpeedIncrease,2.5f);

        while(PlayerPowerUpListener.instance.isSpeedingUp) {
            yield return null;
        }

        isRelive = false;
    }
}
