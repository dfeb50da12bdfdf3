/*
 * While the player runs on this platform without jumping, ends the game when no Protect surface
 * lies below them. A speed-up switches in the safe path and its collider.
 */
using UnityEngine;

public class BrokenRoadListener : CliffLitener {

    public Renderer safeRenderer;
    public Collider safeCollider;
    public Collider normalCollider;

    RaycastHit hit;
	void Update () {
        if (!GameManager.instance.isGameActive()) return;
        // Once the safe path shows and the player is on this platform, it stays on until the
        // player leaves.
        if (safeRenderer.enabled && PlayerControllerHelper.instance.CurrentPlatform == GetComponent<PlatformLink>())
            return;

        safeRenderer.enabled = PlayerPowerUpListener.instance.isSpeedingUp;
        safeCollider.enabled = safeRenderer.enabled;
        normalCollider.enabled = !safeCollider.enabled;


        if (PlayerControllerHelper.instance.CurrentPlatform != pLink) return;
        if (PlayerControllerHelper.instance.IsJumping) return;

        Transform target = PlayerControllerHelper.instance.transform;

        Ray ray = new Ray(target.collider.bounds.center, -target.up);

        if (!Physics.Raycast(ray, out hit,
                                        Mathf.Infinity,
                                        1 << LayerMask.NameToLayer("Protect"))) {
            StartCoroutine(GameOver());
            enabled = false;
        }
	}
}
