/*
 * Trigger handler that returns early unless the entering collider is the player's body or its
 * coin-magnet collider.
 */
using UnityEngine;

public class coinColliderTrigger_Listener : MonoBehaviour {
    private PlayerController pController { get { return PlayerController.instance; } }

    void OnTriggerEnter(Collider other) {
        if (!pController) return;
        if ((other != pController.collider) && (other != pController.coinMagnetTrigger.collider))
            return;
    }
}
