/*
 * Drives a thrown blade that starts on the player's current platform and index, records each fixed
 * step as a ray, and removes itself after travelling shootLength or after maxKillThrough kills.
 * Awake registers it in the shared bListenerList. Start waits for pcHelper and copies its motion
 * state. FixedUpdate then advances the blade and rebuilds the ray, which objectInsert uses for hit
 * tests. Each removal path takes the entry out of bListenerList before destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BLADE_LISTENER : AITemplate
{
    public static BLADE_LISTENER instance;

    public static List<BLADE_LISTENER> bListenerList = new List<BLADE_LISTENER>();
    private int currentKillThrough;
    private int maxKillThrough;

    private Ray ray;
    private Vector3 prePosition;
    private float distanceAll;
    public float shootLength = 15f;

    void Awake()
    {
        instance = this;
        bListenerList.Add(this);
        maxKillThrough = ValidDatas.instance.getKill_Through();
    }

    IEnumerator Start()
    {
        GameManager.instance.onPauseGame+=OnGamePause;

        while (!pcHelper)
        {
            yield return null;
        }
        pcHelper.Attack();
        AudioManager.instance.playSoundEffect(SoundEffects.SPATT_EFFECT, false);
        SetHorizontal(-pcHelper.HorMove);
        offHeight = pcHelper.collider.bounds.extents.y + pcHelper.jpHeight + pcHelper.moveOffHeight;
        currentPlatform = pcHelper.CurrentPlatform;
        currentIndex = pcHelper.CurrentPlatform.startIndex;
        subDistance = currentIndex * currentPlatform.pointStep;
        // Time to reach the apex is t = sqrt(2h/g), and startSpeed = g*t is the launch speed that
        // peaks at jumpHeight; e.g. jumpHeight 2 and gravity 10 give t ≈ 0.63 and startSpeed ≈
        // 6.3.
        maxHeightTime = Mathf.Sqrt(2 * jumpHeight / gravity);
        startSpeed = gravity * maxHeightTime;
        prePosition=transform.position;
    }


    void FixedUpdate()
    {
        // This range check runs before the pause test, so a blade that has used up its range is
        // removed even while paused.
        if (distanceAll >= shootLength)
        {
            bListenerList.Remove(this);
            Destroy(gameObject);
            return;
        }

        if (paused)
        {
            return;
        }
        FectchNext();
        distanceAll += speed;
        // The ray runs from the previous fixed step's position to the current one, and prePosition
        // is updated afterwards, so each ray covers exactly one step.
        ray = new Ray(prePosition, transform.position - prePosition);
        prePosition=transform.position;
    }

    public bool objectInsert(GameObject other)
    {
        // Before the first FixedUpdate, or after a step with no movement, the ray has zero
        // direction and reports no hit.
        if (ray.direction == Vector3.zero)
        {
            return false;
        }
        Collider[] childCollider=other.GetComponentsInChildren<Collider>(true);
        float rayLength = ray.direction.magnitude;
        if(rayLength<1f)
        {
            rayLength=1f;
        }
        for(int i=0;i<childCollider.Length;i++)
        {
            if(childCollider[i].Raycast(ray,out hit,rayLength))
            {
                return true;
            }
            // A ray cast from inside a collider does not hit it, so this bounds check also counts
            // the blade as inside when its position already lies in a child collider.
            if(childCollider[i].bounds.Contains(transform.position))
            {
                return true;
            }
        }
        return false;
    }

    public void AddCurrentKillThrough()
    {
        currentKillThrough++;
        // With maxKillThrough 3, the third call destroys the blade; a value of 0 or less destroys
        // it on the first call.
        if (currentKillThrough >= maxKillThrough)
        {
            StopAllCoroutines();
            bListenerList.Remove(this);
            Destroy(gameObject);
        }
    }

    public void RemoveObject()
    {
        bListenerList.Remove(this);
        Destroy(gameObject);
    }
}
