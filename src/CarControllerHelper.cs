/*
 * Player controller helper for a car. It adds a tilt step to the movement events, so steering
 * pivots the body around a contact point on one side. Its final-position step eases rotation
 * toward the target instead of setting it. Awake builds a helper object at the car's starting pose
 * and stores both contact transforms relative to it, so they can be rebuilt on any later target
 * pose.
 */
using UnityEngine;

public class CarControllerHelper : PlayerControllerHelper
{
    public Transform leftCON;
    public Transform rightCON;

    private GameObject carPoint;
    private Vector3 leftConDir;
    private Vector3 rightConDir;

    private Vector3 leftConPoint;
    private Vector3 rightConPoint;

    private void Awake()
    {
        if ( carPoint != null )
            return;

        // The helper is a free scene object, not a child of the car.
        carPoint = new GameObject ( "CAR_POINT" );
        carPoint.transform.position = transform.position;
        carPoint.transform.rotation = transform.rotation;

        // Stored in the helper's local space, so TiltEvent can place them on whatever pose it is
        // given.
        leftConDir = carPoint.transform.InverseTransformDirection ( leftCON.forward );
        rightConDir = carPoint.transform.InverseTransformDirection ( rightCON.forward );

        leftConPoint = carPoint.transform.InverseTransformPoint ( leftCON.position );
        rightConPoint = carPoint.transform.InverseTransformPoint ( rightCON.position );

        // This Awake hides the base one, so the walk along the path is registered here too.
        aclEvent += HorMoveEvent;
        aclEvent += TiltEvent;
        fpEvent += carSetFinalPosition;
        tfEvent += fixTransform;
    }

    public void TiltEvent( ref Vector3 targetPosition , ref Quaternion targetRot )
    {
        carPoint.transform.position = targetPosition;
        carPoint.transform.rotation = targetRot;

        // A negative HorMove pivots on the right contact; zero or positive pivots on the left.
        Vector3 targetConPoint = HorMove < 0 ? carPoint.transform.TransformPoint ( rightConPoint ) : carPoint.transform.TransformPoint ( leftConPoint );
        Vector3 targetConDir = HorMove < 0 ? carPoint.transform.TransformDirection ( rightConDir ) : carPoint.transform.TransformDirection ( leftConDir );

        // The angle in degrees is -HorMove. For example, HorMove 5 rolls 5 degrees the other way
        // around the left contact's forward axis.
        carPoint.transform.RotateAround ( targetConPoint , targetConDir , -HorMove );

        targetPosition = carPoint.transform.position;
        targetRot = carPoint.transform.rotation;
    }

    public void carSetFinalPosition( ref Vector3 position , ref Quaternion rotation , ref Vector3 targetPosition , ref Quaternion targetRot )
    {
        position = targetPosition;
        // Quaternion.Lerp clamps t to 0..1, so maxForwardSpeed 0.2 closes a fifth of the gap per
        // call, and 1 or more snaps.
        rotation = Quaternion.Lerp ( rotation , targetRot , maxForwardSpeed );
    }
}
