/*
 * Tracks whether the player is walking on an obstacle top. Entering any instance sets the shared
 * static inWalking and marks its BarrelListener for Walk. Leaving one marked exitPlatform clears
 * it, sets Death and calls ExitObstaclePlatform. Both handlers are ignored while a PlaneListener
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class obstacleWalkCollider_Listener : MonoBehaviour {

    public BarrelListener bListener;
    public bool exitPlatform = true;
    public static bool inWalking = false;

    public static List<obstacleWalkCollider_Listener> ow_ListenerList
        = new List<obstacleWalkCollider_Listener>();

    protected PlayerControllerHelper pcHelper
    { get { return PlayerControllerHelper.instance; } }

    void Start() {
        ow_ListenerList.Add(this);

        // Hands this collider to the barrel listener as its walk-state judge.
        if (bListener && collider) {
            bListener.walkStateJudge = collider;
        }
    }

    void OnDestroy() {
        ow_ListenerList.Remove(this);
    }

    protected void OnTriggerEnter(Collider other) {
        if (PlaneListener.instance)
            return;
        if (!GameManager.instance.isGameActive()) return;
        if (!pcHelper || other != pcHelper.collider)
            return;

        inWalking = true;

        pcHelper.aboveSqurrel = true;
        bListener.tType = triggerType.Walk;
    }

    protected void OnTriggerExit(Collider other) {
        if (PlaneListener.instance)
            return;
        if (!GameManager.instance.isGameActive()) return;
        if (!pcHelper || other != pcHelper.collider)
            return;

        // With exitPlatform false, leaving this collider keeps the walking state unchanged.
        if (!exitPlatform)
            return;

        inWalking = false;
        bListener.tType = triggerType.Death;

        bListener.ExitObstaclePlatform();
    }
}
