/*
 * Kills the player inside a broken tube unless they lean past safeAngle toward the visible side or
 * a speed-up reveals the safe path. The death pushes the body sideways under physics and then
 * restarts the run. ReliveEvent, subscribed in Start, gives control back.
 */
using UnityEngine;
using System.Collections;

public class BrokenTubeListner : MonoBehaviour {

    public float safeAngle;
    public Renderer safeRenderer;

    //进行可见性判定
    public visibleProach vProach;

    [HideInInspector]
    public bool inBrokenTube;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    void Start() {
        CharacterReliveListener.instance.rEvent += new CharacterReliveListener.ReliveEvent(ReliveEvent);
    }

	void Update () {
        // Once a speed-up has shown the safe path, these checks stop for good.
        if (!inBrokenTube || safeRenderer.enabled) return;
        safeRenderer.enabled = PlayerPowerUpListener.instance.isSpeedingUp;
        if (safeRenderer.enabled) return;

        // With safeAngle 0.2 and a Left tube, a HorMove of -0.3 is safe while -0.1 is not.
        if (vProach == visibleProach.Left && pcHelper.HorMove < -safeAngle) return;
        if (vProach == visibleProach.Right && pcHelper.HorMove > safeAngle) 
            return;

        enabled = false;
        StartCoroutine(DelayDeath());
	}

    IEnumerator DelayDeath() {
        CameraController.instance.enabled = false;
        InputController.instance.enabled = false;
        yield return new WaitForSeconds(0.1f);

        pcHelper.enabled = false;
        pcHelper.rigidbody.isKinematic = false;
        pcHelper.rigidbody.useGravity = true;
        pcHelper.rigidbody.constraints = RigidbodyConstraints.None;

        // Pushes along right for a Left tube and along left otherwise, with a force of mass times
        // 10.
        float powerKey = vProach == visibleProach.Left ? 1 : -1;
        pcHelper.rigidbody.AddForce(powerKey * pcHelper.transform.right * pcHelper.rigidbody.mass * 10);
        yield return new WaitForSeconds(1f);

        GameManager.instance.restartGame(false);
    }

    /// <summary>
    /// Puts the rigidbody back under script control and turns the camera, input and player back on.
    /// </summary>
    public void ReliveEvent() {
        CameraController.instance.enabled = true;
        InputController.instance.enabled = true;

        pcHelper.rigidbody.isKinematic = true;
        pcHelper.rigidbody.useGravity = false;
        pcHelper.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        
        pcHelper.enabled = true;
    }

    void OnDestroy() {
        CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent(ReliveEvent);
    }


}
