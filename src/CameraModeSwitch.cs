/*
 * Trigger that, when the player helper's collider enters, turns the camera controller's
 * height-limit flag on for UnLockPlat and off for any other lock type.
 */
using UnityEngine;

public class CameraModeSwitch : MonoBehaviour
{
    private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    public cameraLockType switchToLockType;

    private void OnTriggerEnter( Collider other )
    {
        if ( !pcHelper || pcHelper.collider != other )
            return;
        CameraController.instance.limitAccordingOffHeight = ( switchToLockType == cameraLockType.UnLockPlat );
    }
}
