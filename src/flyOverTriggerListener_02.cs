/*
 * Second trigger that, when the player enters, publishes its fotListener into the static
 * flyOverTriggerListener.fotListener; triggered blocks repeat entries until the player leaves.
 */
using UnityEngine;

public class flyOverTriggerListener_02 : MonoBehaviour {

    public flyOver_RoutineSpell forSpell;
    protected PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }
    public flyOverTriggerListener fotListener;
    protected bool triggered;
	
    void OnTriggerEnter(Collider other)
    {
        if (!other || other != pcHelper.collider)
        {
            return;
        }
        if (triggered) return;
        triggered = true;
        flyOverTriggerListener.fotListener = fotListener;
    }

    void OnTriggerExit(Collider other)
    {
        if (!other || other != pcHelper.collider)
        {
            return;
        }
        triggered = false;
    }
}
