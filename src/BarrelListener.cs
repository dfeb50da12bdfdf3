/*
 * Handles an obstacle trigger for the player. Depending on triggerType, obstacle type and active
 * power-ups, it either raises the player's moveOffHeight so they ride at offHeight, or passes the
 * contact to the base hurtListener through barrel_height_zero. Start wires barrel_height_zero to
 * mo_hz_event before base.Start runs. On leaving, ExitObstaclePlatform runs exitAutoJump, which
 * eases moveOffHeight down over one second unless a nearby hanging platform or the walk state
 * takes over. tappingPlat is static and shared by all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarrelListener : hurtListener
{
    public float totalLength;
    public float offHeight;
    public Collider safeBox;
    public obstacleType obType;
    [HideInInspector]
    public triggerType tType;
    [HideInInspector]
    public Collider walkStateJudge;

    protected delegate void MO_HeightZeroDelegate(Collider other);
    protected event MO_HeightZeroDelegate mo_hz_event;
    protected delegate void protectFromUncollideException();
    protected event protectFromUncollideException pfe_Event;

    /// <summary>
    /// Set once the base contact has been handled; it blocks further OnTriggerEnter handling until
    /// the player exits.
    /// </summary>
    protected bool invincible;
    protected bool hasTriggered;
    protected static HangingPlatformListener tappingPlat = null;
    protected RaycastHit rayHit;
    protected bool exitJumpCalling;
    protected new void Start()
    {
        mo_hz_event += barrel_height_zero;
        pfe_Event += UnCollideEvent;
        base.Start();
    }

    /// <summary>
    /// Passes the contact to hurtListener. When no plane is active it sets moveOffHeight to
    /// offHeight for JUMP obstacles and to 0 otherwise. It then marks invincible so the same stay
    /// is not handled twice.
    /// </summary>
    protected void barrel_height_zero(Collider other)
    {
        base.OnTriggerEnter(other);
        if (!PlaneListener.instance)
        {
            pcHelper.moveOffHeight = (obType == obstacleType.JUMP) ? offHeight : 0f;
        }
        invincible = true;
    }

    protected void UnCollideEvent()
    {
        // Re-runs the enter logic with the player's collider when colliderInsert returns true for
        // this obstacle's collider.
        if(RUNNNERACHIEVEMENTS.instance.colliderInsert(collider))
        {
            OnTriggerEnter(pcHelper.collider);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!GameManager.instance.isGameActive())
        {
            return;
        }
        if (!pcHelper || invincible)
        {
            return;
        }
        if (other.collider != pcHelper.collider)
        {
            return;
        }
        ppuListener = PlayerPowerUpListener.instance;
        // With a plane active the obstacle never lifts the player. The base contact runs only when
        // neither speed-up nor invincibility is active, and any invincibility is spent on this
        // obstacle.
        if (PlaneListener.instance)
        {
            if (mo_hz_event != null && !ppuListener.isSpeedingUp && !ppuListener.isInvincible)
            {
                mo_hz_event(other);
            }
            if (ppuListener.isInvincible)
            {
                ppuListener.stopPowerUp(PowerUpTypes.Invincibility);
            }
            return;
        }
        // Hurt obstacles start at height 0 and others at offHeight; the power-up branch and the
        // final check below both read this value.
        pcHelper.moveOffHeight = (tType == triggerType.Hurt) ? 0f : offHeight;
        if (walkStateJudge && tType == triggerType.Hurt)
        {
            // If colliderInsert reports the player inside walkStateJudge, this obstacle becomes a
            // Walk trigger for good and is handled again, so the second pass sets moveOffHeight to
            // offHeight.
            if (RUNNNERACHIEVEMENTS.instance.colliderInsert(walkStateJudge))
            {
                obstacleWalkCollider_Listener.inWalking = true;
                pcHelper.aboveSqurrel = true;
                tType = triggerType.Walk;
                OnTriggerEnter(pcHelper.collider);
                return;
            }
        }
        if (ppuListener.isInvincible || ppuListener.isSpeedingUp)
        {
            // Invincibility is spent only on Hurt obstacles, while speed-up keeps going. In either
            // case the player rides at offHeight on JUMP obstacles and at 0 on others, and no base
            // contact runs.
            if (ppuListener.isInvincible&&tType==triggerType.Hurt)
            {
                ppuListener.stopPowerUp(PowerUpTypes.Invincibility);
            }
            pcHelper.moveOffHeight = (obType == obstacleType.JUMP) ? offHeight : 0;
            return;
        }
        // Only a contact that left moveOffHeight at 0 reaches the base handling; e.g. a Walk
        // obstacle with offHeight 1.5 never does.
        if (pcHelper.moveOffHeight == 0 && mo_hz_event != null)
        {
            mo_hz_event(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!GameManager.instance.isGameActive())
        {
            return;
        }
        if (!pcHelper)
        {
            return;
        }
        if (other.collider != pcHelper.collider)
        {
            return;
        }
        // Clears the flags set on entry so the next entry is handled again.
        pcHelper.aboveSqurrel = false;
        triggered = false;
        invincible = false;
    }

    /// <summary>
    /// Returns false, and stores the platform in tappingPlat, when a hanging platform within
    /// hungPlatOffHeightPermission of this height has its safeBox below the player's center or
    /// below a point maxForwardSpeed ahead. Returns true when none does, including for an empty
    /// list.
    /// </summary>
    public bool wholeExitHangingPlat()
    {
        List<HangingPlatformListener> list = HangingPlatformListener.hpList;
        for (int i = 0; i < list.Count; i++)
        {
            float differHeight = Mathf.Abs(list[i].offHeight - offHeight);
            if (differHeight > ValidDatas.instance.hungPlatOffHeightPermission)
            {
                continue;
            }
            Ray ray = new Ray(pcHelper.collider.bounds.center,Vector3.down);
            Ray roadRay = new Ray(pcHelper.collider.bounds.center + (pcHelper.maxForwardSpeed*pcHelper.transform.forward), Vector3.down);
            bool belowFlag = list[i].safeBox.Raycast(ray, out rayHit, float.PositiveInfinity);
            bool roadFlag=list[i].safeBox.Raycast(roadRay,out rayHit,float.PositiveInfinity);
            if(belowFlag||roadFlag)
            {
                tappingPlat = list[i];
                return false;
            }
        }
        return true;
    }

    public void stopAllExitCouroutines()
    {
        List<HangingPlatformListener> list = HangingPlatformListener.hpList;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].stopExitAutoJump();
        }
        tappingPlat = null;
    }

    public bool ej_Calling
    {
        get { return exitJumpCalling; }
    }
    public void ExitObstaclePlatform()
    {
        // Guards against starting a second copy while the coroutine runs; every exit path of
        // exitAutoJump clears this flag.
        if (exitJumpCalling)
        {
            return;
        }
        exitJumpCalling = true;
        StartCoroutine(exitAutoJump());
    }

    IEnumerator exitAutoJump()
    {
        float preTime = 0f;
        float totalTime = 1f;
        // Eases toward the plane's override height when a plane is active, otherwise toward 0.
        float targetOffHeight = (PlaneListener.instance) ? PlaneListener.instance.overrideOffHeight : 0f;

        while (preTime < totalTime)
        {
            if (!wholeExitHangingPlat())
            {
                // Hands the player to the hanging platform found by wholeExitHangingPlat and ends
                // the descent.
                tappingPlat.OnTriggerEnter(pcHelper.collider);
                exitJumpCalling = false;
                yield break;
            }
            if (obstacleWalkCollider_Listener.inWalking)
            {
                exitJumpCalling = false;
                yield break;
            }
            // Lerps from the current value with t rising from 0 to 1, so the descent speeds up; at
            // t 0.5 that frame closes half of the remaining gap.
            pcHelper.moveOffHeight = Mathf.Lerp(pcHelper.moveOffHeight, targetOffHeight, preTime / totalTime);
            pcHelper.baseJumpValue = pcHelper.moveOffHeight;
            preTime += Time.deltaTime;
            yield return null;
        }
        // Snaps to the target in case the last frame stopped short of it.
        pcHelper.moveOffHeight = targetOffHeight;
        exitJumpCalling = false;
        yield break;
    }

    public void stopExitAutoJump()
    {
        // Stops every coroutine on this component, not only exitAutoJump.
        StopAllCoroutines();
        exitJumpCalling = false;
    }

    [ContextMenu("获取高度")]
    public void voculateHeight()
    {
        // Reads the world-space bounds of safeBox: its depth becomes totalLength and its height
        // becomes offHeight.
        totalLength = safeBox.bounds.size.z;
        offHeight = safeBox.bounds.size.y;
    }
}
