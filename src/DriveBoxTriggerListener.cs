/*
 * Boards the player onto a plane. Start waits for the player helper, spawns the plane, and
 * measures how far the plane sits above the platform's last walk point. It also records the
 * helper's MaxRange and the camera's horMoveKey in static fields, once only. When the player's
 * collider enters, automatic movement and the helper are disabled, and a coroutine carries the
 * player along an arc to the plane's seat. It then hands control to the plane with overridden
 * range and camera settings, which PlaneExitListener reverts from the recorded defaults.
 */
using UnityEngine;
using System.Collections;

public class DriveBoxTriggerListener : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means not yet recorded; the first listener to start stores the live values,
    /// and later ones keep them.
    /// </summary>
    public static float defaultMaxRange = -1;
    public static float defaultHormoveKey = -1;

    public Transform shipPoint;
    public Transform shipHeightPoint;

    public MBoxTriggerListener mbtListener;

    public PlaneListener planeObject;

    PlaneListener pListener;

    public float overrideMaxRange = 5;
    public float overrideHormoveKey = 0.1f;

    public float jumpToPlaneSpeed = 0.8f;
    bool triggered = false;

    PlatformLink pLink;

    float offHeight;

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    IEnumerator Start()
    {
        while (!pcHelper)
        {
            yield return null;
        }
        preViewPlane();
        pLink = transform.root.GetComponent<PlatformLink>();
        Transform lastPoint = pLink.walkGuidarPoints[pLink.walkGuidarPoints.Count - 1];

        // Applied as the helper's moveOffHeight after boarding, so movement follows the plane's
        // height rather than the walk path.
        offHeight = shipHeightPoint.position.y - lastPoint.position.y;

        if (defaultMaxRange == -1)
        {
            defaultMaxRange = pcHelper.MaxRange;
        }
        if (defaultHormoveKey == -1)
        {
            defaultHormoveKey = Camera004Listener.instance_004.horMoveKey;
        }
        GameManager.instance.onPauseGame += new GameManager.PauseHandler(OnGamePause);
    }

    bool isPausing = false;
    public void OnGamePause(bool pause)
    {
        isPausing = pause;
    }

    protected PlayerController pController { get { return PlayerController.instance; } }
    protected BodyPartTransforms bpTransforms { get { return BodyPartTransforms.instance; } }


    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || other != pcHelper.collider)
            return;
        // Both the controller instance and the spawned plane must exist, otherwise boarding is
        // ignored.
        if (!pController || !pListener)
            return;
        // Allows one boarding at a time; the coroutine clears the flag when it ends.
        if (triggered) return;
        triggered = true;

        DragonAutoMove.dam_Instance.enabled = false;
        // Disabled so that the coroutine alone drives the player transform.
        pcHelper.enabled = false;

        StartCoroutine(planeTakeProc());
    }

    IEnumerator planeTakeProc()
    {
        // The arc height is the controller's jump height less the helper's jump height.
        float jumpHeight = pController.jumpHeight - pcHelper.jpHeight;

        Transform chPoint = pListener.chPoint;

        Vector3 targetPosition = chPoint.position;
        Quaternion targetRotation = chPoint.rotation;

        // Progress advances a fixed distance per frame, not per second. With totalDistance 4 and
        // step 0.8, the loop runs five frames at lerp 0, 0.2, 0.4, 0.6 and 0.8, and the final pose
        // is snapped after the loop; a zero distance skips the loop entirely.
        float step = jumpToPlaneSpeed;
        float subDistance = 0;

        Transform playerTransform = pcHelper.transform;
        Vector3 balancePosition = playerTransform.position;
        Quaternion balanceRotation = playerTransform.rotation;

        float totalDistance = Vector3.Distance(targetPosition, balancePosition);

        float currentHMCValue = pcHelper.hmcValue;
        // A value of magnitude 1 or more is treated as 0, so the blend below starts from 0.
        if (Mathf.Abs(currentHMCValue) >= 1)
        {
            currentHMCValue = 0;
        }

        PlayerAnimation pAnim = pcHelper.GetComponent<PlayerAnimation>();
        pAnim.jump();

        while (subDistance < totalDistance)
        {
            float lerpValue = subDistance / totalDistance;

            // The sine term lifts the player into an arc that is zero at both ends and peaks at
            // jumpHeight halfway.
            playerTransform.position = Vector3.Slerp(balancePosition, targetPosition, lerpValue) + Vector3.up * jumpHeight * Mathf.Sin(lerpValue * Mathf.PI);
            playerTransform.rotation = Quaternion.Slerp(balanceRotation, targetRotation, lerpValue);

            pcHelper.hmcValue = Mathf.Lerp(currentHMCValue, 0, lerpValue);

            // Holds progress while the game is paused.
            while (isPausing)
            {
                yield return null;
            }
            subDistance += step;
            yield return null;
        }
        triggered = false;

        pcHelper.moveOffHeight = offHeight;

        playerTransform.position = chPoint.position;
        playerTransform.rotation = chPoint.rotation;
        pcHelper.hmcValue = 0;
        pcHelper.interruptJump();

        pListener.takeThePlane();

        Transform takePlaneCameraPoint = BodyPartTransforms.instance.takePlaneCameraPoint;
        Camera004Listener.instance_004.horMoveKey = overrideHormoveKey;
        Camera004Listener.instance_004.SwitchCameraPoint(0.25f, takePlaneCameraPoint);
        // PlaneExitListener later reverts this and the horMoveKey override using the static
        // defaults.
        pcHelper.MaxRange = overrideMaxRange;
    }

    [ContextMenu("预览飞船")]
    public void preViewPlane()
    {
        // Each call spawns another plane and replaces pListener. The copy takes shipPoint's
        // rotation but shipHeightPoint's position.
        pListener = Instantiate(planeObject, shipPoint.position, shipPoint.rotation) as PlaneListener;
        Transform pTransform = pListener.transform;
        pTransform.position = shipHeightPoint.position;
    }
}
