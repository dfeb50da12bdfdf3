/*
 * Follows the rotation of the player's CameraPoint child, but clamps pitch and roll into the
 * ranges between LimitAngle_Down and LimitAngle_Up; yaw passes through unchanged. Start waits for
 * the player and for a child named CameraPoint, then snaps onto it, and until then Update does
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class CameraAngleLimit : MonoBehaviour
{
    public Vector3 LimitAngle_Up;
    public Vector3 LimitAngle_Down;

    private Transform playerTransform;
    private Transform cameraPoint;

    private IEnumerator Start()
    {
        while ( !PlayerController.instance )
            yield return null;
        playerTransform = PlayerController.instance.transform;

        while ( !playerTransform.Find ( "CameraPoint" ) )
            yield return null;

        cameraPoint = playerTransform.Find ( "CameraPoint" );

        // Position is copied only here; afterwards only rotation follows.
        transform.position = cameraPoint.position;
        transform.rotation = cameraPoint.rotation;
    }

    private void Update()
    {
        if ( !cameraPoint )
            return;

        Vector3 targetEulerAngles = cameraPoint.eulerAngles;

        // Turns the angle into a signed one before clamping, for example 100 stays 100 and 350
        // becomes -10.
        targetEulerAngles.x = targetEulerAngles.x - (int)( targetEulerAngles.x / 180 ) * 360;
        // Down must not exceed Up. For example, -30 and 45 let 350 (which becomes -10) pass, and
        // turn 300 (which becomes -60) into -30.
        targetEulerAngles.x = Mathf.Clamp ( targetEulerAngles.x , LimitAngle_Down.x , LimitAngle_Up.x );

        targetEulerAngles.z = targetEulerAngles.z - (int)( targetEulerAngles.z / 180 ) * 360;
        targetEulerAngles.z = Mathf.Clamp ( targetEulerAngles.z , LimitAngle_Down.z , LimitAngle_Up.z );

        // Yaw is taken from cameraPoint as is.
        transform.eulerAngles = targetEulerAngles;
    }
}
