/*
 * Damage trigger for the player. A hit during active play runs the dTrigger coroutine unless the
 * player is speeding up or shielded by invincibility. By default that coroutine applies trip
 * damage and then either plays a collision reaction or, at zero life, stops control and restarts
 * the game after a second. Relive re-arms the trigger when the character is revived.
 */
using UnityEngine;
using System.Collections;

public class hurtListener : MonoBehaviour {
    
    public float dangerousDistance = 4f;
    protected bool triggered = false;

    protected PlayerPowerUpListener ppuListener;
    private PlayerController pController;

    protected PlayerControllerHelper pcHelper
    { get { return PlayerControllerHelper.instance; } }

    protected delegate IEnumerator doTrigger();
    protected event doTrigger dTrigger;
    protected delegate void additiveGameOverEvent();
    protected event additiveGameOverEvent agoEvent;
    protected delegate void tripDamageDelegate();
    protected event tripDamageDelegate tpdEvent;

    protected void Start() {
        tpdEvent += hurtTrip;
        dTrigger += TrapProc;
    }

    protected void OnTriggerEnter(Collider other) {
        if (!GameManager.instance.isGameActive()) return;
        if (!ValidDatas.instance.IsGamePlaying) return;

        ppuListener = PlayerPowerUpListener.instance;
        pController = PlayerController.instance;

        // Speed-up passes through untouched; triggered makes each instance hit at most once until
        // Relive clears it.
        if (ppuListener.isSpeedingUp || triggered)
            return;

        if (ppuListener.transform.root.collider == other) {
            // Invincibility is spent on this hit instead of taking damage, and the trap stays
            // used.
            if(ppuListener.isInvincible) {
                ppuListener.stopPowerUp(PowerUpTypes.Invincibility);
                triggered = true;
                return;
            }

            triggered = true;
            enabled = false;

            CameraController.instance.shakeDepth();
            // Invoking a multicast delegate returns only the last handler's enumerator, so only
            // that coroutine is started.
            if (dTrigger != null)
                StartCoroutine(dTrigger());

            AudioManager.instance.playSoundEffect(SoundEffects.UnderAtkSoundEffect,
                pcHelper.isGirl);
        }
    }

    public void hurtTrip() {
        CharacterLifeListener.instance.Trip(20);
    }

    protected IEnumerator TrapProc() {
        // Trip damage is applied before Life is read, so lifeLeft already includes this hit.
        if(tpdEvent != null) {
            tpdEvent();
        }

        int lifeLeft = CharacterLifeListener.instance.Life;

        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android) {
            Handheld.Vibrate();
        }

        if (lifeLeft != 0) {
            if(PlaneListener.instance) {
                PlayerAnimation pAnim = pcHelper.GetComponent<PlayerAnimation>();
                pAnim.driveCollision();
            }

            yield break;
        }
        //不踩滑板，失去一条命，GameOver
        InputController.instance.enabled = false;
        InputController.instance.StopAllCoroutines();

        InputManager.instance.enabled = false;

        PlayerControllerHelper.instance.enabled = false;
        PlayerControllerHelper.instance.pullDown();

        PlayerController.instance.StopAllCoroutines();
        ppuListener.GetComponent<PlayerAnimation>().gameOver(GameOverType.DuckObstacle);

        // The chaser plays its game-over only within dangerousDistance, 4 units by default.
        if (ChaseController.instance != null
            && Vector3.Distance(ChaseController.instance.transform.position,
                PlayerController.instance.transform.position) < dangerousDistance) {

            ChaseController.instance.gameOver(GameOverType.DuckObstacle);
        }

        // Subscribed only on the fatal path; Relive unsubscribes itself, so it runs once per
        // death.
        CharacterReliveListener.instance.rEvent += Relive;

        if (PlaneListener.instance)
            PlaneListener.instance.Die();

        //特殊结构会导致isGrounded判定不成功，此时采用旧的判定方法
        while (PlayerControllerHelper.instance.IsJumping)
            yield return null;

        if (agoEvent != null)
            agoEvent();

        yield return new WaitForSeconds(1);
        GameManager.instance.restartGame(true);
    }

    private void Relive() {
        CharacterReliveListener.instance.rEvent -= Relive;
        InputController.instance.enabled = true;
        InputManager.instance.enabled = true;
        CameraController.instance.enabled = true;

        CameraController.instance.targetPointDown(0);
        triggered = false;

        // A player with no parent resumes running; a parented one goes idle.
        if (!ppuListener.transform.parent)
            ppuListener.GetComponent<PlayerAnimation>().run();
        else
            ppuListener.GetComponent<PlayerAnimation>().idle();
    }

    /// <summary>
    /// Removing a handler that was never added is a no-op for C# events.
    /// </summary>
    private void OnDestroy() {
        CharacterReliveListener.instance.rEvent -= Relive;
    }
}
