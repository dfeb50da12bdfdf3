/*
 * Takes the player off the plane. The exit fires once the player's platform progress reaches
 * bundleIndex or the player's collider enters. It lerps the player to slot 0, waits for the
 * helper, and restores MaxRange and horMoveKey from the defaults recorded by
 * DriveBoxTriggerListener. The player then leaves the plane with a stronger first jump, the
 * helper's height offset eases back to zero over that jump, and automatic movement is re-enabled.
 */
using UnityEngine;
using System.Collections;

public class PlaneExitListener : MonoBehaviour
{

    /// <summary>
    /// Walk point index on the root platform at which the exit fires; setBunleIndex fills it from
    /// the nearest point.
    /// </summary>
    public int bundleIndex;

    bool triggered = false;
    bool isPausing = false;

    public float overrideBouncPower = 1.5f;

    PlatformLink targetLink;
    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }
    PlaneListener pListener { get { return PlaneListener.instance; } }

    public float middleUseTime = 1;


    void Start()
    {
        targetLink = transform.root.GetComponent<PlatformLink>();
        GameManager.instance.onPauseGame += new GameManager.PauseHandler(OnGamePause);
    }

    void OnGamePause(bool pause)
    {
        isPausing = pause;
    }

    void OnDestroy()
    {
        GameManager.instance.onPauseGame -= new GameManager.PauseHandler(OnGamePause);
    }

    /// <summary>
    /// Scans linearly for the closest walk point; ties keep the earlier index, and an empty list
    /// returns 0.
    /// </summary>
    public int getNearestIndex(Transform sourceTransform, PlatformLink targetLink)
    {
        float distance = 0;
        int findIndex = 0;

        for (int i = 0; i < targetLink.walkGuidarPoints.Count; i++)
        {
            float _dist = Vector3.Distance(targetLink.walkGuidarPoints[i].position, sourceTransform.position);
            if (i == 0 || _dist < distance)
            {
                distance = _dist;
                findIndex = i;
            }
        }
        return findIndex;
    }

    [ContextMenu("获取事件触发的索引点")]
    public void setBunleIndex()
    {
        targetLink = transform.root.GetComponent<PlatformLink>();
        bundleIndex = getNearestIndex(transform, targetLink);
    }

    void Update()
    {
        if (!pcHelper || pcHelper.CurrentPlatform != targetLink) return;

        // Fires the exit from progress alone, so it happens even if the player never touches the
        // collider.
        if (targetLink.startIndex >= bundleIndex && !triggered)
        {
            OnTriggerEnter(pcHelper.collider);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!pListener)
            return;
        if (triggered) return;
        if (!pcHelper || pcHelper.collider != other)
            return;

        // Never cleared here, so each listener runs the exit once.
        triggered = true;

        pcHelper.lerpSlot(0, middleUseTime);
        StartCoroutine(lateGetdownFromPlane());
    }

    IEnumerator lateGetdownFromPlane()
    {
        while (pcHelper.slnWait)
        {
            yield return null;
        }
        pcHelper.MaxRange = DriveBoxTriggerListener.defaultMaxRange;
        Camera004Listener.instance_004.horMoveKey = DriveBoxTriggerListener.defaultHormoveKey;

        InputController.instance.freezeEvent = false;
        pListener.LeavePlane();
        pcHelper.overrideBouncepowerForOneJump(overrideBouncPower);
        // The jump's time is worked out on its first physics step.
        yield return new WaitForFixedUpdate();

        float duration = pcHelper.jpMissingTime;
        float preTime = 0;

        float preOffHeight = pcHelper.moveOffHeight;

        // Time advances by fixedDeltaTime per rendered frame; with duration 1 and fixedDeltaTime
        // 0.02, the offset reaches zero over 50 frames. If duration is zero or less, the loop is
        // skipped and moveOffHeight keeps its plane value.
        while (preTime < duration)
        {
            float lerpValue = preTime / duration;
            pcHelper.moveOffHeight = Mathf.Lerp(preOffHeight, 0, lerpValue);
            while (isPausing)
            {
                yield return null;
            }
            preTime += Time.fixedDeltaTime;
            yield return null;
        }
        // Automatic movement, disabled at boarding, resumes only after the offset has eased out.
        DragonAutoMove.dam_Instance.enabled = true;
    }
}
