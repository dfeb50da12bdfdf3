/*
 * Ends the game when the player stands over attachLayer with no Protect surface beneath. This
 * check is skipped while the player is jumping, flying over or speeding up. When OnTargetNull
 * comes during a jump that has a fly-over ready, it starts the fly-over instead.
 */
using UnityEngine;

public class BrokenRoadListener_01 : CliffLitener {

    public flyOverTriggerListener fotListener;
    public string attachLayer;

    RaycastHit hit;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    void Update() {
        if (flyOverTriggerListener.enterFlyOver) return;
        if (!GameManager.instance.isGameActive() || PlayerPowerUpListener.instance.isSpeedingUp) return;
        if (PlayerControllerHelper.instance.CurrentPlatform != GetComponent<PlatformLink>()) return;
        if (PlayerControllerHelper.instance.IsJumping) return;

        Transform target = PlayerControllerHelper.instance.transform;

        Ray ray = new Ray(target.collider.bounds.center, -target.up);

        // A Protect hit anywhere below counts as safe ground; death also needs attachLayer below.
        if (Physics.Raycast(ray, out hit,
                                    Mathf.Infinity,
                                    1 << LayerMask.NameToLayer("Protect"))) return;


        if (!Physics.Raycast(ray, out hit,
                                    Mathf.Infinity,
                                    1 << LayerMask.NameToLayer(attachLayer))) return;

        StartCoroutine(GameOver());

        enabled = false;
    }

    /// <summary>
    /// A jump with a ready fly-over switches to it; anything else ends the game.
    /// </summary>
    public void OnTargetNull() {
        if (pcHelper.IsJumping && fotListener.willFlyOver) {
            AutoAction(); return;
        }

        StartCoroutine(GameOver());
        enabled = false;
    }

    /// <summary>
    /// Connects the fly-over path, publishes this listener as the shared current one and moves the
    /// camera to the fly point over 0.25.
    /// </summary>
    public void AutoAction() {
        fotListener.platformPathConnect(true);
        flyOverTriggerListener.fotListener = fotListener;

        Transform camPoint = BodyPartTransforms.instance.flyOnCameraPoint;
        Camera004Listener.instance_004.SwitchCameraPoint(0.25f, camPoint);
    }
}
