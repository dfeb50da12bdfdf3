using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game camera rig: after the intro (CameraControllerHelper) it follows the active runner
/// helper at inGamePosition/inGameRotation, easing toward that pose each frame.
/// </summary>
public class CameraController : MonoBehaviour {
	public static CameraController instance;
	// Pose relative to the runner: local position and local euler angles.
	public Vector3 inGamePosition;
	public Vector3 inGameRotation;
	// Locked, the camera ignores the jump arc and follows the ground point under the runner.
	public bool lockHeight = true;
	// With a locked height, whether the raised off-height (barrels, planes) is still followed.
	[HideInInspector]
	public bool limitAccordingOffHeight;
	// Keeps the camera's up on world up, e.g. while the runner rolls along a wall.
	[HideInInspector]
	public bool limitUpDirection;
	public float followLerp = 0.3f;
	public float shakeRange = 0.3f;
	public float shakeTime = 0.4f;
	bool started, freezeRot, inTube, onCable;
	float downValue, shakeStart = -1f;
	Vector3 shakeAxis, shakeOffset;
	Quaternion frame = Quaternion.identity;

	public bool isCameraStart { get { return started; } }
	public bool rotFreezing { get { return freezeRot; } }

	Transform target {
		get { return PlayerControllerHelper.instance ? PlayerControllerHelper.instance.transform : PlayerController.instance.transform; }
	}

	void Awake () {
		instance = this;
	}

	// snap puts the camera on its in-game pose at once instead of easing there.
	public void startGame (bool snap) {
		started = true;
		frame = target.rotation;
		follow (snap ? 1f : followLerp);
	}

	// Lowers the followed point along the runner's up by value; 0 restores it.
	public void targetPointDown (float value) { downValue = value; }

	// Takes reffer's pose, seen from the runner, as the new in-game pose.
	public void ResetReffer (Transform reffer) {
		Transform t = target;
		inGamePosition = t.InverseTransformPoint (reffer.position);
		inGameRotation = (Quaternion.Inverse (t.rotation) * reffer.rotation).eulerAngles;
	}

	// In a tube the view takes the track's frame, so the vehicle's tilt doesn't roll it.
	public void EnterTube () { inTube = true; }
	public void ExitTube () { inTube = false; }
	// Hanging from a cable the body swings; the view keeps its frame until the drop.
	public void ClambCable () { onCable = true; }
	public void DropFromCable () { onCable = false; }
	public void freezeSprintRotation () { freezeRot = true; }
	public void unfreezeSprintRotation () { freezeRot = false; }

	public void shakeDepth () { shake (Vector3.forward); }
	public void shakeHorizontal () { shake (Vector3.right); }
	public void shakeVertical () { shake (Vector3.up); }

	void shake (Vector3 axis) {
		shakeAxis = axis;
		shakeStart = Time.time;
	}

	// Held while the game is paused or not running, when the runner stands still too.
	void LateUpdate () {
		if (started && GameManager.instance.isGameActive ())
			follow (followLerp);
	}

	void follow (float lerp) {
		Transform t = target;
		if (!t)
			return;
		PlayerControllerHelper pc = PlayerControllerHelper.instance;
		// A disabled helper means a scripted move (boarding, falling): then the body is followed.
		Transform ground = pc && pc.enabled ? pc.GroundRefferPoint : null;
		Vector3 pos = t.position;
		if (ground && lockHeight) {
			pos = ground.position;
			if (!limitAccordingOffHeight)
				pos -= ground.forward * pc.moveOffHeight;
		}
		if (!freezeRot && !onCable) {
			// The guide points face out of the surface with forward, as in the helper.
			if (inTube && ground)
				frame = Quaternion.LookRotation (ground.up, ground.forward);
			else if (limitUpDirection)
				frame = Quaternion.LookRotation (t.forward, Vector3.up);
			else
				frame = t.rotation;
		}
		pos -= frame * Vector3.up * downValue;
		// The offset is taken in the runner's space (scale included), then turned into the frame.
		Vector3 camPos = pos + frame * (Quaternion.Inverse (t.rotation) * (t.TransformPoint (inGamePosition) - t.position));
		Quaternion camRot = frame * Quaternion.Euler (inGameRotation);
		// A shake is a decaying wobble of shakeRange along one of the camera's axes.
		Vector3 offset = Vector3.zero;
		float shakePassed = Time.time - shakeStart;
		if (shakeStart >= 0 && shakePassed < shakeTime) {
			float k = shakePassed / shakeTime;
			offset = camRot * shakeAxis * (shakeRange * Mathf.Sin (k * Mathf.PI * 4f) * (1f - k));
		}
		transform.position = Vector3.Lerp (transform.position - shakeOffset, camPos, lerp) + offset;
		transform.rotation = Quaternion.Lerp (transform.rotation, camRot, lerp);
		shakeOffset = offset;
	}
}
