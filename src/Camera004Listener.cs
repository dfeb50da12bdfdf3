/*
 * Camera rig, derived from Camera002Listener, that holds the camera at a balance local position
 * shifted sideways against the player's horizontal movement. EnterSpeedUp, SwitchCameraPoint,
 * focusTargetPoint and exitSpeedUpCamera each disable Update and stop running coroutines. Each
 * then starts a blend of position, rotation and the main camera's field of view toward a target.
 * All blends except the focus blend turn Update back on when they finish, with the reached point
 * as the new balance position. Field-of-view values come from CharacterConfig, looked up by
 * transform name with 60 as the fallback.
 */
using UnityEngine;
using System.Collections;

public class Camera004Listener : Camera002Listener
{
    /// <summary>
    /// Kept apart from Camera002Listener.instance, which EnterSpeedUp reads as its target.
    /// </summary>
    public static Camera004Listener instance_004;
    private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    /// <summary>
    /// Rest point that Update offsets on every frame; each blend replaces it when it ends.
    /// </summary>
    private Vector3 balanceLocalPosition;  

    private void Awake()
    {
        instance_004 = this;
    }

    private float preFieldOfView;

    [Range ( 0, 1 )]
    public float horMoveKey = 0.3f;

    protected void Start()
    {
        // If startLocalPosition is already filled, the base setup and the field-of-view read are
        // skipped.
        if ( startLocalPosition != Vector3.zero )
            return;
        base.Start ();
        balanceLocalPosition = startLocalPosition;

        // The field of view that exitSpeedUpCamera returns to.
        preFieldOfView = CharacterConfig.instance.getFieldOfView ( name , 60 );
    }

    void Update()
    {
        // A root with zero x scale freezes the camera's local position.
        if ( !pcHelper || transform.root.localScale.x == 0 )
            return;
        Vector3 fixedTL_Position = balanceLocalPosition;
        // For example, RealHorMove 2 with horMoveKey 0.3 moves the camera 0.6 units toward
        // negative x from the balance point.
        fixedTL_Position.x -= ( pcHelper.RealHorMove * horMoveKey );
        transform.localPosition = fixedTL_Position;
    }

    public void EnterSpeedUp( float duration )
    {
        enabled = false;
        StopAllCoroutines ();
        // Blends toward the base listener instance's transform, using its local values.
        Transform speedUpPoint = Camera002Listener.instance.transform;
        StartCoroutine ( speedUpEnter_Camera ( duration , speedUpPoint ) );
    }

    public void SwitchCameraPoint( float duration , Transform target )
    {
        enabled = false;
        StopAllCoroutines();
        StartCoroutine( speedUpEnter_Camera( duration, target ) );
    }

    private IEnumerator speedUpEnter_Camera( float duration , Transform target )
    {
        // Waits while CameraController has rotation frozen, before the target is read.
        while ( CameraController.instance.rotFreezing )
            yield return null;

        // Target values are read once, but the sideways offset is recomputed each frame from the
        // current horizontal movement.
        Vector3 targetLocalPosition = target.localPosition;
        Quaternion targetLocalRotation = target.localRotation;
        float targetFieldOfView = CharacterConfig.instance.getFieldOfView ( target.name , 60 );

        float preTime = 0;
        while ( preTime < duration )
        {
            // Each frame blends from the current value by a growing fraction, so motion speeds up
            // toward the end. The loop exits with lerpValue below 1, so the last step is not
            // exact. A duration of 0 or less skips the loop.
            float lerpValue = preTime / duration;
            Vector3 fixedTL_Position = targetLocalPosition;
            fixedTL_Position.x -= ( pcHelper.RealHorMove * horMoveKey );

            transform.localPosition = Vector3.Slerp ( transform.localPosition , fixedTL_Position , lerpValue );
            transform.localRotation = Quaternion.Slerp ( transform.localRotation , targetLocalRotation , lerpValue );
            Camera.main.fieldOfView = Mathf.Lerp ( Camera.main.fieldOfView , targetFieldOfView , lerpValue );

            preTime += Time.deltaTime;

            yield return null;
        }

        // Update resumes from the target's own local position, not from where the blend stopped.
        balanceLocalPosition = targetLocalPosition;
        enabled = true;
    }

    public void focusTargetPoint( float duration , Transform targetTransform , float targetFieldOfView )
    {
        enabled = false;
        StopAllCoroutines();
        StartCoroutine ( forcusOnTarget ( duration , targetTransform , targetFieldOfView ) );
    }

    private IEnumerator forcusOnTarget( float duration , Transform targetTransform , float targetFieldOfView )
    {
        // Works in world space, unlike the other blends.
        Vector3 targetPosition = targetTransform.position;
        Quaternion targetRotation = targetTransform.rotation;

        float preTime = 0;
        while ( preTime < duration )
        {
            float lerpValue = preTime / duration;

            transform.position = Vector3.Slerp ( transform.position , targetPosition , lerpValue );
            transform.rotation = Quaternion.Slerp ( transform.rotation , targetRotation , lerpValue );
            Camera.main.fieldOfView = Mathf.Lerp ( Camera.main.fieldOfView , targetFieldOfView , lerpValue );

            preTime += Time.deltaTime;

            yield return null;
        }

        // Update stays disabled, so the camera holds here; the balance point already matches it
        // for whenever something enables the component.
        balanceLocalPosition = transform.localPosition;
    }

    public void exitSpeedUpCamera( float duration )
    {
        enabled = false;
        StopAllCoroutines ();
        StartCoroutine ( speedUpExit_Camera ( duration ) );
    }

    private IEnumerator speedUpExit_Camera( float duration )
    {
        float preTime = 0;
        while ( preTime < duration )
        {
            // A bounce cancels the blend and snaps at once to the start pose and field of view.
            if ( pcHelper.bounce )
            {
                transform.localPosition = startLocalPosition;
                transform.localRotation = startLocalRotation;
                Camera.main.fieldOfView = preFieldOfView;
                balanceLocalPosition = startLocalPosition;
                enabled = true;
                yield break;
            }
            float lerpValue = preTime / duration;

            Vector3 fixedTL_Position = startLocalPosition;
            fixedTL_Position.x -= ( pcHelper.RealHorMove * horMoveKey );

            transform.localPosition = Vector3.Slerp ( transform.localPosition , fixedTL_Position , lerpValue );
            transform.localRotation = Quaternion.Slerp ( transform.localRotation , startLocalRotation , lerpValue );
            Camera.main.fieldOfView = Mathf.Lerp ( Camera.main.fieldOfView , preFieldOfView , lerpValue );

            preTime += Time.deltaTime;

            yield return null;
        }

        balanceLocalPosition = startLocalPosition;
        enabled = true;
    }
}
