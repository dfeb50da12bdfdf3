/*
 * Handles a cable section. When OnTargetNull runs during a jump, it hangs the player from
 * holdTransform, carries them along, then drops them and restores their run speed; without a jump
 * they fall and the game restarts. The ride follows ItemPointList when that list has points, and
 * the platform animation otherwise. During an animated ride in the macOS editor, it records the
 * path into PlayerPrefs so InsertItemPoints can rebuild it later. Update turns horizontal input
 * into a sway angle, and pause events freeze the ride.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CablePlatformListener : MonoBehaviour {

    private PlayerController pController;
    private BodyPartTransforms bpTransforms;
    private bool isPausing;

    public Transform holdTransform;
    public float step = 0.3f;

    MonoRecordListener mrListener;

    /// <summary>
    /// Local pose samples recorded during an animated ride, kept in order.
    /// </summary>
    List<Vector3> localPositionList = new List<Vector3>();
    List<Vector3> localEulerAngles = new List<Vector3>();
    /// <summary>
    /// Path points the ride passes through, filled by InsertItemPoints.
    /// </summary>
    public List<Transform> ItemPointList = new List<Transform>();

    PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

    /// <summary>
    /// Offset from the hand to the body root, which keeps the hand on the cable.
    /// </summary>
    public Vector3 OffVec { get { return bpTransforms.transform.position - bpTransforms.handTransform.position; } }

    void Start() {
        pController = PlayerController.instance;
        bpTransforms = BodyPartTransforms.instance;

        GameManager.instance.onPauseGame += new GameManager.PauseHandler(OnGamePause);

        mrListener = MonoRecordListener.getMyListener();
    }

    float sensitiveAngle;

	void Update () {
        // Sway target is 15 degrees per unit of HorMove, eased by 0.15 each frame. Starting from 0
        // with HorMove 1, the first frame gives 2.25.
        sensitiveAngle = Mathf.Lerp(sensitiveAngle, pcHelper.HorMove * 15f, 0.15f);

        // When no ride is running and Regression accepts this platform, horizontal motion stops
        // and is frozen on the player's platform.
        if (isBusyingNow || !pcHelper.Regression(GetComponent<PlatformLink>())) return;

        pcHelper.moveHorizontalByAcceleration(0);
        pcHelper.CurrentPlatform.freezeHorMove = true;
	}


    public void OnGamePause(bool pause) {
        isPausing = pause;
    }

    /// <summary>
    /// Removes both handlers; the relive handler is only added on the falling path.
    /// </summary>
    void OnDestroy() {
        GameManager.instance.onPauseGame -= new GameManager.PauseHandler(OnGamePause);
        CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent(Relive);
    }

    float breakTime;

    bool isBusyingNow;

    /// <summary>
    /// Sets isBusyingNow first, so later calls return at once. Only Relive clears it, on the
    /// falling path.
    /// </summary>
    IEnumerator OnTargetNull() {
        if (isBusyingNow) yield break;
        isBusyingNow = true;
        
        if (pcHelper.IsJumping) {
            CameraController.instance.ClambCable();

            pcHelper.OnPauseGame(true);
            PlatformLink pLink = GetComponent<PlatformLink>();
            pcHelper.enabled = false;
            bpTransforms.transform.rotation = Quaternion.LookRotation(-holdTransform.right);
            // Taken after the body faces along the cable, so the hand-to-body offset matches the
            // hanging pose.
            Vector3 offVec = bpTransforms.transform.position - bpTransforms.handTransform.position;
            GameObject tmpObject = new GameObject("TmpPoint");
            tmpObject.transform.position = holdTransform.position;
            tmpObject.transform.rotation = holdTransform.rotation;
            // Parenting the carrier to this object makes its local pose the one that is recorded
            // and rebuilt.
            tmpObject.transform.parent = transform;

            animation.Play();
            PlayerAnimation pAnim = pcHelper.GetComponent<PlayerAnimation>();
            pAnim.Hung();
            Vector3 prePosition = tmpObject.transform.position + offVec;
            // 创建供物体移动的初始位置
            int itemPointIndex = 0;

            // Each frame eases the carrier 30% toward the current point and places the body from
            // offVec. It then tilts the body by the sway angle around the cable.
            while (itemPointIndex < ItemPointList.Count) {

                tmpObject.transform.position =
                    Vector3.Lerp(tmpObject.transform.position, ItemPointList[itemPointIndex].position, 0.3f);
                tmpObject.transform.rotation = Quaternion.Lerp(tmpObject.transform.rotation, ItemPointList[itemPointIndex].rotation, 0.3f);

                bpTransforms.transform.position = offVec + tmpObject.transform.position;
                bpTransforms.transform.rotation = Quaternion.LookRotation(-tmpObject.transform.right);
                bpTransforms.transform.RotateAround(tmpObject.transform.position, tmpObject.transform.right, -sensitiveAngle);

                while (isPausing) {
                    yield return null;
                }

                pcHelper.enabled = false;
                // Advances round(cablePlatformSpeed / step) points per frame, so speed 0.6 with
                // step 0.3 moves two points.
                itemPointIndex += Mathf.RoundToInt(pcHelper.cablePlatformSpeed / step);
                yield return null;
            }

            // Animated path, used only when no item points exist; it ends when the clip stops
            // playing.
            while (animation.isPlaying && ItemPointList.Count == 0) {
                // 放置初始化定位
                tmpObject.transform.position = holdTransform.position;
                tmpObject.transform.rotation = holdTransform.rotation;

                bpTransforms.transform.position = offVec + tmpObject.transform.position;
                bpTransforms.transform.rotation = Quaternion.LookRotation(-tmpObject.transform.right);
                bpTransforms.transform.RotateAround(tmpObject.transform.position, tmpObject.transform.right, -sensitiveAngle);

                // Keeps a sample each time the body has moved more than step from the last kept
                // sample.
                if (!PlayerPrefs.HasKey("CurvePoints") && Application.platform == RuntimePlatform.OSXEditor) {
                    Vector3 currentPosition = tmpObject.transform.position + offVec;
                    if (Vector3.Distance(currentPosition, prePosition) > step) {
                        localPositionList.Add(tmpObject.transform.localPosition);
                        localEulerAngles.Add(tmpObject.transform.localEulerAngles);
                        prePosition = currentPosition;
                    }
                }

                // A pause stops the clip; afterwards the clip restarts from the saved time, so the
                // ride resumes where it was.
                breakTime = animation[animation.clip.name].time;
                while (isPausing) {
                    animation.Stop();
                    yield return null;
                }

                if (!animation.isPlaying) {
                    animation[animation.clip.name].time = breakTime;
                    animation.Play();
                }

                pcHelper.enabled = false;
                yield return null;
            }

            // Stores the sample count under a key that includes the object name, then saves each
            // sample through the record listener as an indexed string.
            if (!PlayerPrefs.HasKey("CurvePoints" + gameObject.name) && Application.platform == RuntimePlatform.OSXEditor) {
                PlayerPrefs.SetInt("CurvePoints" + gameObject.name, localPositionList.Count);
                for (int a = 0; a < localPositionList.Count; a++) {
                    mrListener.Save(gameObject, "LocalPositions" + a.ToString(), localPositionList[a].ToString());
                    mrListener.Save(gameObject, "LocalEulerAngles" + a.ToString(), localEulerAngles[a].ToString());
                }
            }

            pAnim.Drop();
            pcHelper.OnPauseGame(false);
            CameraController.instance.DropFromCable();
            // Runs at dropDownSpeed until landing. After that it picks maxSpeed, tripSpeed when
            // tripping, or powerUpSpeed when speeding up, and the last of these wins.
            pcHelper.maxForwardSpeed = pcHelper.dropDownSpeed;
            pcHelper.enabled = true;
            pLink.autoLinkNext = true;

            while (pcHelper.IsJumping) {
                yield return null;
            }

            pcHelper.maxForwardSpeed = pcHelper.maxSpeed;

            if (PlayerPowerUpListener.instance.IsTripping)
                pcHelper.maxForwardSpeed = pcHelper.tripSpeed;
            if (PlayerPowerUpListener.instance.isSpeedingUp) 
                pcHelper.maxForwardSpeed = pcHelper.powerUpSpeed;
        } else {
            // No jump: the player falls at 80% speed and the game restarts after one second.
            // Relive undoes this when the player comes back.
            CharacterReliveListener.instance.rEvent += new CharacterReliveListener.ReliveEvent(Relive);

            InputController.instance.enabled = false;
            InputController.instance.StopAllCoroutines();
            CameraController.instance.enabled = false;
            pcHelper.maxForwardSpeed *= 0.8f;
            pcHelper.GetComponent<SmoothJump>().Jump(0.1f, -pController.gravity, "Protect");
            yield return new WaitForSeconds(1f);
            GameManager.instance.restartGame(true);
        }
	}

    /// <summary>
    /// Dividing by 0.8 undoes the slow-down, so 10 becomes 8 and then 10 again.
    /// </summary>
    private void Relive() {
        CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent(Relive);
        isBusyingNow = false;

        InputController.instance.enabled = true;
        CameraController.instance.enabled = true;
        pcHelper.maxForwardSpeed /= 0.8f;
        pcHelper.GetComponent<SmoothJump>().Stop();
    }

    /// <summary>
    /// Jumps, then waits the time to the top of the arc, so OnTargetNull starts while the player is
    /// still jumping.
    /// </summary>
    IEnumerator AutoAction() {
		pcHelper.JUMP();
		yield return new WaitForSeconds(pcHelper.MaxHeightTime);

		StartCoroutine(OnTargetNull());
	}

    /// <summary>
    /// Editor menu action that appends points to ItemPointList from PlayerPrefs. The key is read
    /// under the name with (Clone) appended, as Unity names instantiated copies, and the suffix is
    /// removed afterwards.
    /// </summary>
    [ContextMenu("载入金币存放点列")]
    public void InsertItemPoints() {
        mrListener = MonoRecordListener.getMyListener();

        gameObject.name += "(Clone)";

        if (!PlayerPrefs.HasKey("CurvePoints" + gameObject.name)) return;

        int itemPointCount = PlayerPrefs.GetInt("CurvePoints" + gameObject.name);
        for (int doIndex = 0; doIndex < itemPointCount; doIndex++) {
            GameObject go = new GameObject("ItemPoint" + doIndex.ToString());
            go.transform.parent = transform;

            go.transform.localPosition = mrListener.getVector(gameObject, "LocalPositions" + doIndex.ToString());
            go.transform.localEulerAngles = mrListener.getVector(gameObject, "LocalEulerAngles" + doIndex.ToString());

            ItemPointList.Add(go.transform);
        }

        gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
    }

    /// <summary>
    /// Destroys every point object and empties the list.
    /// </summary>
    [ContextMenu("删除金币存放点列")]
    public void DeleteItemPoints() {
        for (int destroyIndex = 0; destroyIndex < ItemPointList.Count; destroyIndex++) {
            DestroyImmediate(ItemPointList[destroyIndex].gameObject);
        }
        ItemPointList.Clear();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key the app has stored, including recorded paths.
    /// </summary>
    [ContextMenu("删档")]
    public void ClearAll() {
        PlayerPrefs.DeleteAll();
    }
}
