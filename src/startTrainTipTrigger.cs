/*
 * Shows the training opening tip the first time the player's collider enters, then destroys
 * itself. TrainManager.EndTrain disarms it through FreezeTrigger via the static instance.
 */
using UnityEngine;

public class startTrainTipTrigger : MonoBehaviour
{
    bool triggered = false;

    public static startTrainTipTrigger instance;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    void Awake() { instance = this; }

    public void FreezeTrigger()
    {
        triggered = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || other != pcHelper.collider)
            return;
        if (triggered) return;
        triggered = true;
        TrainStateManager.instance.Tip("TUTOP");
        Destroy(gameObject);
    }
}
