/*
 * Drives the player's hips and foot bones on every physics step. The foot tilts sideways by an
 * angle derived from the helper's hmcValue. While bounce and jumping both hold, the hips spin
 * around a point near the collider's center; otherwise they ease back to their rest pose. Start
 * waits for the helper, records both bones' rest pose, then waits for the relive listener and
 * subscribes so a relive restores that pose. fixRot and updateForwardRot let other code reset the
 * pose or set a roll.
 */
using UnityEngine;
using System.Collections;

public class BoounceRollListener : MonoBehaviour
{
    public float oneCircleDuration = 0.5f; // 旋转一周的耗时；
    public float reliveSpeed = 0.1f; // 看破动画恢复正常姿态的系数；
    private float frameRotSpeed; // 每帧旋转角速度；
    public float maxTiltValue = 15;  // 倾斜偏移量的最大值；
    public float centerOffY; // 旋转中心的y偏移；

    private Quaternion startLocalRotation;
    private Vector3 startLocalPosition;

    private Quaternion footStartLocalRotation;
    private Vector3 footStartLocalPosition;

    /// <summary>
    /// Reads the static on every access, so it follows a swapped helper such as the one CarTaker
    /// installs.
    /// </summary>
    private PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }
    private BodyPartTransforms bpTransform;
    /// <summary>
    /// Pivot for the hips spin: the world center of the helper collider's bounds, raised by
    /// centerOffY.
    /// </summary>
    private Vector3 centerPoint { get { return pcHelper.collider.bounds.center + new Vector3 ( 0 , centerOffY , 0 ); } }

    /// <summary>
    /// Grows by reliveSpeed on each step while not spinning and is used as the Slerp factor, so the
    /// hips reach rest once it hits 1. For example, 0.1 gets there on the tenth step.
    /// </summary>
    private float reliveValue = 0;

    public static BoounceRollListener instance;

    private void Awake()
    {
        instance = this;
    }

    public void fixRot()
    {
        // Disabling the component also stops FixedUpdate, so the bones stay at rest until
        // something enables it again.
        StopAllCoroutines ();
        enabled = false;
        bpTransform.Foot.localPosition = footStartLocalPosition;
        bpTransform.Foot.localRotation = footStartLocalRotation;
        bpTransform.Hips.localPosition = startLocalPosition;
        bpTransform.Hips.localRotation = startLocalRotation;
    }
    
    private CharacterReliveListener crListener { get { return CharacterReliveListener.instance; } }

    private IEnumerator Start()
    {
        // Degrees per physics step for one full turn in oneCircleDuration seconds. For example,
        // 0.5 s with a 0.02 s fixed step gives 360 / 0.5 * 0.02 = 14.4 degrees.
        frameRotSpeed = 360 / oneCircleDuration * Time.fixedDeltaTime;

        while ( !pcHelper )
            yield return null;

        bpTransform = pcHelper.GetComponent<BodyPartTransforms> ();
        // Without BodyPartTransforms the rest pose is never recorded and nothing subscribes, so
        // FixedUpdate keeps returning early.
        if ( !bpTransform )
            yield break;
        
        // Captured once; every later reset returns to these values.
        startLocalRotation = bpTransform.Hips.localRotation;
        startLocalPosition = bpTransform.Hips.localPosition;
        footStartLocalRotation = bpTransform.Foot.localRotation;
        footStartLocalPosition = bpTransform.Foot.localPosition;

        while ( !crListener )
            yield return null;
        crListener.rEvent += OnCharacterRelive;
    }

    private float tiltAngle;
    public float TiltAngle{ get { return tiltAngle; } }

    private void FixedUpdate()
    {
        if ( !pcHelper || !bpTransform || flyOverTriggerListener.enterFlyOver )
            return;

        // The foot is reset before the tilt is applied, so tilts don't pile up from step to step.
        bpTransform.Foot.localRotation = footStartLocalRotation;
        bpTransform.Foot.localPosition = footStartLocalPosition;

        // An hmcValue of 0.5 gives the full maxTiltValue, for example 15 degrees, while 0 and 1
        // give 0. The value is stored even on the plane, because TiltAngle exposes it.
        tiltAngle = maxTiltValue * Mathf.Sin ( pcHelper.hmcValue * Mathf.PI );
        // On the plane the foot stays at rest and the hips are left as they are.
        if ( PlaneListener.instance && PlaneListener.instance.onThePlane )
            return;
        bpTransform.Foot.RotateAround ( bpTransform.Foot.position , pcHelper.transform.forward , -tiltAngle );
        if ( !pcHelper.bounce || !pcHelper.IsJumping )
        {
            reliveValue += reliveSpeed;
            bpTransform.Hips.localRotation = Quaternion.Slerp ( bpTransform.Hips.localRotation , startLocalRotation , reliveValue );
            bpTransform.Hips.localPosition = Vector3.Slerp ( bpTransform.Hips.localPosition , startLocalPosition , reliveValue );
            return;
        }
        // Resetting here makes the next return to rest start slowly again.
        reliveValue = 0;
        bpTransform.Hips.RotateAround ( centerPoint , pcHelper.transform.right , frameRotSpeed );
    }

    // 主角在轨道上奔跑 或者 看破动作走完；；；
    public void updateForwardRot( float key , float totalAngle )
    {
        // Starting from the rest pose makes the roll absolute rather than incremental. For
        // example, key 0.5 with totalAngle 90 gives a 45-degree roll.
        bpTransform.Hips.localRotation = startLocalRotation;
        bpTransform.Hips.localPosition = startLocalPosition;

        bpTransform.Hips.RotateAround ( centerPoint , pcHelper.transform.forward , totalAngle * key );
        return;
    }

    private void OnCharacterRelive()
    {
        // Resets both bones but leaves reliveValue and enabled unchanged.
        bpTransform.Hips.localRotation = startLocalRotation;
        bpTransform.Hips.localPosition = startLocalPosition;

        bpTransform.Foot.localRotation = footStartLocalRotation;
        bpTransform.Foot.localPosition = footStartLocalPosition;
    }
}
