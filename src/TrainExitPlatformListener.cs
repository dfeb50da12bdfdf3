/*
 * Ends the training level when the player's collider first enters: it saves the training end time
 * through TrainManager, starts the coin putter's AI routine and removes itself.
 */
using UnityEngine;

public class TrainExitPlatformListener : MonoBehaviour {

    bool triggered = false;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    PlatformLink pLink;

    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || other != pcHelper.collider)
            return;
        if (triggered) return;
        triggered = true;
        TrainManager.instance.SaveAndExit();
        ThreeLine_CoinPut.instance.StartAIInvoke();
        Destroy(gameObject);
    }
}
