/*
 * Runs a sprint sequence when the player enters this trigger: wait for the barrel listener's
 * rcTriggered, activate the SpeedUpValueOnly power-up while it holds, then jump and blend height
 * and a rotation override toward the ground reference over the jump's remaining time. Entering one
 * instance first interrupts every other one in slList, so a new entry stops any sequence already
 * running elsewhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SprintListener : MonoBehaviour {

    /// <summary>
    /// Every live listener, added in Start and removed in OnDestroy, so that a new trigger can
    /// interrupt the others.
    /// </summary>
    public static List<SprintListener> slList = new List<SprintListener>();
    public Barrel_20_OffHeight_Listener bo_20_listener;

    private PlayerControllerHelper pcHelper
    { get { return PlayerControllerHelper.instance; } }

    private CameraController cController
    { get { return CameraController.instance; } }

    private bool needWait = false;
    private bool triggered = false;
    private bool isPausing = false;

    private Quaternion balanceRotation = Quaternion.identity;
    private float jumpLerp = 0f;

    // Use this for initialization
    void Start() {
        GameManager.instance.onPauseGame += OnGamePause;
        slList.Add(this);
    }

    void OnDestroy() {
        GameManager.instance.onPauseGame -= OnGamePause;
        slList.Remove(this);
    }

    void OnGamePause(bool pause) { isPausing = pause; }

    /// <summary>
    /// Rotation handed to the player through oqdEvent. At jumpLerp 0 it is the rotation the player
    /// had when the blend began. At 1 it faces along the ground reference's up, with that
    /// reference's forward as up.
    /// </summary>
    public Quaternion playerOverrideRot() {
        Transform groundRef = pcHelper.GroundRefferPoint;
        Quaternion targetRot = Quaternion.LookRotation(groundRef.up, groundRef.forward);

        return Quaternion.Slerp(balanceRotation, targetRot, jumpLerp);
    }

    private IEnumerator SprintProc() {
        while (!bo_20_listener.rcTriggered) { yield return null; }

        cController.freezeSprintRotation();
        PlaneListener.instance.isSprinting = true;

        PlayerPowerUpListener.instance.activatePowerUp(PowerUpTypes.SpeedUpValueOnly, 1f);

        while (bo_20_listener.rcTriggered) {
            yield return null;
        }

        PlaneListener.instance.isSprinting = false;
        // If the player is already airborne, no new jump is started, so the sequence ends here
        // without the height and rotation blend.
        if (!pcHelper.IsJumping) { pcHelper.JUMP(); }
        else {
            EndSprint();
            yield break;
        }

        //等待PlayerControllerHelper计算完切换时间
        //调用JUMP()的下一帧jpMissingTime必然大于零 
        float missingTime = pcHelper.jpMissingTime;
        while (missingTime <= 0f) {
            missingTime = pcHelper.jpMissingTime;
            yield return null;
        }

        float preTime = 0;
        balanceRotation = pcHelper.transform.rotation;

        float preOffHeight = pcHelper.moveOffHeight;
        pcHelper.oqdEvent += playerOverrideRot;

        // jumpLerp climbs by fixedDeltaTime each resumed frame: missingTime 0.5 with a step of
        // 0.02 gives 25 passes, with jumpLerp ending at 0.96 before EndSprint snaps the height to
        // its target.
        while (preTime < missingTime) {
            jumpLerp = preTime / missingTime;
            pcHelper.moveOffHeight = Mathf.Lerp(preOffHeight, PlaneListener.instance.overrideOffHeight, jumpLerp);

            while (isPausing) { yield return null; }
            preTime += Time.fixedDeltaTime;
            yield return null;
        }

        EndSprint();
        needWait = false;
    }

    public void EndSprint() {
        pcHelper.moveOffHeight = PlaneListener.instance.overrideOffHeight;
        pcHelper.oqdEvent -= playerOverrideRot;
        cController.unfreezeSprintRotation();
    }

    void OnTriggerEnter(Collider other) {
        if (!pcHelper || pcHelper.collider != other)
            return;
        // Keeps one sequence per entry; only interruptSprint clears it.
        if (triggered) return;
        triggered = true;

        pcHelper.interruptJump();
        for (int i=0; i<slList.Count; i++) {
            if (slList[i] == this) continue;
            slList[i].interruptSprint();
        }
         
        StartCoroutine(SprintProc());
    }

    public void interruptSprint() {
        triggered = false;
        StopAllCoroutines();

        pcHelper.oqdEvent -= playerOverrideRot;
        Camera004Listener c004 = Camera004Listener.instance_004;
        if(!c004.enabled) {
            c004.enabled = true;
            c004.StopAllCoroutines();
        }
    }
}
