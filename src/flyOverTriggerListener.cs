/*
 * Drives a flyover section. Entering the trigger once per life auto-jumps when speeding up and
 * sets enterFlyOver once the jump starts. platformPathConnect takes the next connect from forSpell
 * and drops repeats and wrong-side requests. It appends the connect's walk points to the platform,
 * and climbWallWait rolls the view and moves the player's slot while the player crosses them.
 * Static connect state and flags are shared by all instances and cleared on relive.
 */
using UnityEngine;
using System.Collections;

public class flyOverTriggerListener : MonoBehaviour {
	/// <summary>
	/// Static flags read by other code; enterFlyOver is set during a jump at this trigger and both
	/// are cleared on relive.
	/// </summary>
	public static bool enterFlyOver=false;
    public static bool enterFlyOverSlot = false;
    public BrokenRoadListener_01 brl_01;
    /// <summary>
    /// Static, so ChangeSlot and jumpOutOfWallAdvance work without an instance; it holds the last
    /// connect read from forSpell.
    /// </summary>
    protected static platformPathListener currentConnect;
    protected PlatformLink pLink;
    public flyOver_RoutineSpell forSpell;
    /// <summary>
    /// Assigned by flyOverTriggerListener_02 on entry and cleared when a wall turn finishes.
    /// </summary>
    public static flyOverTriggerListener fotListener;

    protected static PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }
    protected CharacterReliveListener crListener { get { return CharacterReliveListener.instance; } }

    protected bool isPausing;
    protected CameraController camController;
    /// <summary>
    /// Slot value of the last applied connect; each new slot is measured relative to it, and it is
    /// 0 after a relive.
    /// </summary>
    private float preRotValue;

	IEnumerator Start(){
        pLink = transform.root.GetComponent<PlatformLink>();
        // Waits because the relive listener singleton may not exist on the first frame.
        while (!crListener){
            yield return null;
        }
        crListener.rEvent += OnCharacterRelive;
        GameManager.instance.onPauseGame += OnGamePause;
        camController = CameraController.instance;
	}

    void OnDestroy()
    {
        crListener.rEvent -= OnCharacterRelive;
        GameManager.instance.onPauseGame -= OnGamePause;
    }

    private void OnGamePause(bool paused)
    {
        isPausing = paused;
    }

    public void platformPathConnect(bool right)
    {
        currentConnect = forSpell.currentConnect;
        // Recorded before the null check, so a repeated null is also skipped.
        if (recordConnect == currentConnect) return;
        recordConnect = currentConnect;
        if (currentConnect==null||!pcHelper) return;

        // Slot change in units of MaxRange: going from 0 to 2*MaxRange gives 2, the double-turn
        // case below.
        float slot = (currentConnect.getSlotValue() - preRotValue)/pcHelper.MaxRange;
        // A request from the wrong side is ignored unless speeding up. With a slot of 0, only
        // right=false passes.
        if (right != slot>0 && !PlayerPowerUpListener.instance.isSpeedingUp)
            return;

        preRotValue = currentConnect.getSlotValue();
        
		/*生成轨迹*/
        StopAllCoroutines();
		int fromIndex=pLink.startIndex;
        Transform firstPoint = currentConnect.walkPointList[0].transform;
        pLink.InsertWalkPointList(firstPoint,2f);
		// The count after inserting the first point marks where the turn ends; the rest of the
		// connect is appended after it.
		int recordIndex=pLink.walkGuidarPoints.Count;
		pLink.addRange(currentConnect);
        StartCoroutine(climbWallWait(fromIndex, recordIndex,slot));
    }
	
    protected platformPathListener recordConnect;

	private IEnumerator climbWallWait(int fromIndex, int recordIndex, float rotValue){
        float targetValue=-390;
		while(pLink.startIndex<fromIndex){
			yield return null;
		}
		float slotMulty=0;
        // A truncated magnitude of 2 mirrors the slot (slotMulty -1); any other value centres it
        // at 0. Example: -2.3 becomes 2.
        if ((int)Mathf.Abs(rotValue) == 2) slotMulty = -1;

        camController.limitUpDirection = true;
		float currentSlot=pcHelper.HorMove;
		float targetSlot=pcHelper.HorMove*slotMulty;
        pcHelper.maxForwardSpeed = pcHelper.flyOnSpeed * Mathf.Abs(rotValue);

		while(pLink.startIndex<recordIndex){
            // Fraction of the inserted stretch crossed. The wait above keeps startIndex at or
            // above fromIndex, so the divisor is positive here. Example: from 10, record 20, at 15
            // gives 0.5.
            float lerpValue = (pLink.startIndex - fromIndex)*1.0f/(recordIndex-fromIndex);
            targetValue = rotValue > 0 ? -390 : -330;
            // -390 for a positive turn, -330 for a negative one, minus 360 for each extra turn.
            // Example: rotValue 2 gives -750; rotValue -1 gives -330, signed to 330.
            targetValue -= (((int)Mathf.Abs(rotValue)) - 1) * 360;
            BoounceRollListener.instance.updateForwardRot(lerpValue, (rotValue/Mathf.Abs(rotValue)) * targetValue);
            float slot = Mathf.Lerp(currentSlot, targetSlot, lerpValue);

            pcHelper.changeSlot(slot);
			yield return null;
		}

        //停止转弯
        pcHelper.FixSpeed();
        // After a double turn the forward speed is reduced to 80 percent.
        pcHelper.maxForwardSpeed *= slotMulty == 0 ? 1 : 0.8f;
        pcHelper.changeSlot(targetSlot);
        // Completes the roll at full progress, using the last targetValue, or -390 if the loop
        // never ran.
        BoounceRollListener.instance.updateForwardRot(1, (rotValue/Mathf.Abs(rotValue)) * targetValue);
        enterFlyOverSlot = true;

        // Moves forSpell to the next connect so the next call picks it up.
        forSpell.AddIndex();
        fotListener = null;

        if (preRotValue == 0)
        {//回到水平，竖直镜头震动
            CameraController.instance.shakeVertical();
            camController.limitUpDirection = false;
        }
        else
        {//其他情况，水平震动
            CameraController.instance.shakeHorizontal();
        }
	}

    public static void ChangeSlot(bool up)
    {
        if (!currentConnect) return;
        // The meaning of up flips when the connect's slot value is not positive.
        bool next = currentConnect.getSlotValue() > 0 ? up : !up;
        pcHelper.forceChangeSlot(next);
    }
	
    public static bool jumpOutOfWallAdvance(bool right)
    {
        if (!currentConnect) return false;
        float slot = currentConnect.getSlotValue();
        // True when the requested side disagrees with the slot's sign; with no connect it returns
        // false.
        return !(right == slot > 0);
    }

    public bool willFlyOver { get { return triggered; } }
    protected bool triggered;

    void OnTriggerEnter(Collider other)
    {
        if (!other || other != pcHelper.collider)
        {
            return;
        }
        // triggered is cleared only by OnCharacterRelive, so this fires once per life.
        if (triggered) return;
        triggered = true;

        if (!pcHelper.IsJumping && PlayerPowerUpListener.instance.isSpeedingUp)
        {
            pcHelper.JUMP();
        }
        // Started by name so OnTriggerExit can stop it with StopCoroutine("jumpListener").
        StartCoroutine("jumpListener");
    }

    IEnumerator jumpListener()
    {
        while(!pcHelper.IsJumping)
        {
            yield return null;
        }
        PlayerAnimation pAnim=pcHelper.GetComponent<PlayerAnimation>();
        enterFlyOver=true;

        while (!pcHelper.jumpToTop)
        {
            yield return null;
        }
        pAnim.run();
        brl_01.OnTargetNull();
    }

    void OnTriggerExit(Collider other)
    {
        if (!other || other!=pcHelper.collider)
        {
            return;
        }
        StopCoroutine("jumpListener");
        // Leaving while airborne after a trigger still counts as entering the flyover.
        if (pcHelper.IsJumping && triggered)
        {
            enterFlyOver=true;
        }
    }

    void OnCharacterRelive()
    {
        enterFlyOver = false;
        enterFlyOverSlot = false;

        preRotValue = 0;
        recordConnect = null;
        currentConnect = null;
        triggered = false;
        camController.limitUpDirection = false;
    }
}
