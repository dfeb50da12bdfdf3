/*
 * Carries the player on a vehicle. takeThePlane moves the player so the hips sit on chPoint,
 * creates helper objects that follow the player and the seat, and hooks PlaneUpdate into the
 * player controller's carrier event. PlaneUpdate puts this object at the player-parented reference
 * and tilts it about the foot. It also pins the hips to their anchor and sets the height from a
 * water-parented object plus the controller's jump and offset heights. LeavePlane destroys the
 * helpers, then waits out the player's jump before destroying the vehicle. Die and
 * OnCharacterRelive switch the component and the offset height around a death.
 */
using UnityEngine;

public class PlaneListener : MonoBehaviour {

	public AnimationClip idleClip;
	public AnimationClip startClip;
	public AnimationClip moveClip;
	public Transform chPoint;
	public float speed = 0.5f;
	public float tripSpeed = 0.5f;
	public float powerUpSpeed = 0.8f;
	public float bossLevelSpeed = 0.9f;
	public float jumpHeight = 5f;
	public float gravity = 50f;
	public float getOffDuration = 1f;
	GameObject hipsRefferObj;
	GameObject refferObj;
	GameObject upDownRefferObj;
	bool isLeaving = false;
	BodyPartTransforms bpTransforms;
	Vector3 preLocalPosition;
	Vector3 preUpDownLocalPosition;

	public float StartSpeed {
		get {
			// This is the launch speed that reaches jumpHeight under gravity: t = sqrt(2h/g), v =
			// g*t. The defaults 5 and 50 give t ≈ 0.447 s and v ≈ 22.4.
			float jumpTime = Mathf.Sqrt (2 * jumpHeight / gravity);
			return gravity * jumpTime;
		}
	}

	public bool onThePlane {
		get {
			// Holds from takeThePlane until LeavePlane destroys the helpers.
			return refferObj != null && hipsRefferObj != null && upDownRefferObj != null;
		}
	}

	public void LeavePlane ()
	{
		// The flag stops a second call from repeating the leave steps before jumpOverWait clears
		// it.
		if (isLeaving)
						return;

		isLeaving = true;
		// Once these are gone, onThePlane is false and PlaneUpdate returns early at its refferObj
		// check.
		Destroy (hipsRefferObj);
		Destroy (refferObj);
		Destroy (upDownRefferObj);
		
		Camera004Listener.instance_004.exitSpeedUpCamera (0.25f);
		pcHelper.maxForwardSpeed = pcHelper.maxSpeed;
		// Restores the hips' local position, which takeThePlane saved before pinning them to the
		// seat.
		bpTransforms.Hips.localPosition = preLocalPosition;
		StartCoroutine (jumpOverWait ());
		AudioManager.instance.loopClipFadeout (planeClip, getOffDuration);
		MBoxTriggerListener.EndWaveSound ();
		ValidDatas.instance.stopWaterWake ();
		weaponTaker.instance.takeWeapon ();
	}
	
	System.Collections.IEnumerator jumpOverWait() {
		// Keeps the jump animation going while the controller reports a jump. The static instance
		// is cleared and the vehicle destroyed only after the jump ends.
		while (pcHelper.IsJumping) {
			if(!pAnim.isJumping) pAnim.jump();
			yield return null;
		}
		instance = null;
		isLeaving = false;
		pcHelper.FixSpeed ();
		Destroy (gameObject);
	}

	PlayerControllerHelper pcHelper {
		get {
			if(!Application.isPlaying) {
				return FindObjectOfType<PlayerControllerHelper> ();
			}
			return PlayerControllerHelper.instance;
		}
	}
	
	PlayerAnimation pAnim {
		get {
			if(!pcHelper) return null;
			return pcHelper.GetComponent<PlayerAnimation> ();	
		}
	}

	PlayerPowerUpListener ppuListener {
		get {
			return PlayerPowerUpListener.instance;
		}
	}

	void Start () {
		bpTransforms = BodyPartTransforms.instance;
		upDownRefferObj = new GameObject("UD_Reffer");
		CharacterReliveListener.instance.rEvent += new CharacterReliveListener.ReliveEvent(OnCharacterRelive);
	}
	
	public void takeThePlane() {
		instance = this;
		// Outside play mode the controller is left untouched and the body parts are found by
		// search instead of by the instance Start uses.
		if(Application.isPlaying) {
			pcHelper.FixSpeed ();
			pcHelper.enabled = false;
		}
		if(!Application.isPlaying) {
			bpTransforms = FindObjectOfType<BodyPartTransforms>();
		}
		Transform playerTransform = pcHelper.transform;
		// Keeps the offset from root to hips, so the hips rather than the root land on chPoint.
		// For example, with the hips 1 unit above the root, the root goes 1 unit below chPoint.
		Vector3 diff2hips = playerTransform.position - bpTransforms.Hips.position;
		playerTransform.position = chPoint.position + diff2hips;
		refferObj = new GameObject("refferObj");
		refferObj.transform.position = transform.position;
		refferObj.transform.rotation = transform.rotation;
		if(Application.isPlaying) {
			upDownRefferObj.transform.position = refferObj.transform.position;
			upDownRefferObj.transform.rotation = refferObj.transform.rotation;
		}
		// The pose is copied before parenting, so the reference keeps the vehicle's offset from
		// the player and follows the player from then on.
		refferObj.transform.parent = playerTransform;
		preUpDownLocalPosition = refferObj.transform.localPosition;
		animation.clip = startClip;
		animation.Play ();
		preLocalPosition = bpTransforms.Hips.localPosition;
		hipsRefferObj = new GameObject ("hipsRefferObj");
		hipsRefferObj.transform.position = bpTransforms.Hips.position;
		hipsRefferObj.transform.rotation = bpTransforms.Hips.rotation;
		// Parenting the anchor to the seat makes the hips follow the seat when PlaneUpdate tilts
		// the vehicle.
		hipsRefferObj.transform.parent = chPoint;
		// Outside play mode, setup ends here, without the coroutine, the event hook or the sound.
		if (!Application.isPlaying) return;
		StartCoroutine(startEndWait());
		// From here the controller's carrier event drives PlaneUpdate; OnDestroy removes it again.
		pcHelper.cdEvent += new CarrierDelegate((PlaneUpdate));
		AudioManager.instance.loopClipDirect (planeClip);
		// The offset height at boarding is the baseline; PlaneUpdate subtracts it, so only later
		// changes move the vehicle.
		preOffHeight = pcHelper.moveOffHeight;
		weaponTaker.instance.HideWeapon ();
	}

	PlatformLink preLink;
	bool isDrivingHor = false;
	[HideInInspector]
	public bool isSprinting = false;
	float preOffHeight;
	bool dead = false;

	System.Collections.IEnumerator startEndWait() {
		pAnim.driveMove ();
		// The controller is disabled while the start clip plays, so PlaneUpdate is driven here
		// once per frame.
		while (animation.isPlaying) {
			PlaneUpdate();
			yield return null;
		}
		animation.clip = moveClip;
		animation.Play ();
		// The subdistance is fixed before the controller is re-enabled to drive movement again.
		pcHelper.FixSubDistance ();
		pcHelper.enabled = true;
		while(!MBoxTriggerListener.instance) {
			yield return null;
		}
		MBoxTriggerListener.instance.resetHormoveSpeed ();
		if (pAnim.isDriveMoveClip) {
			pAnim.run ();
		}
		ValidDatas.instance.startWaterWake ();
		// Waits one fixed timestep before resetting the camera reference.
		yield return new WaitForSeconds(Time.fixedDeltaTime);
		CameraController.instance.ResetReffer (bpTransforms.planeSpeedUpPoint);
	}

	void PlaneUpdate() {
		if(!refferObj || !pcHelper) return;
		if(!pAnim || !enabled) return;
		transform.position = refferObj.transform.position;
		transform.rotation = refferObj.transform.rotation;
		float tiltAngle = BoounceRollListener.instance.TiltAngle;
		// Rolls the vehicle about the foot position around the player's forward axis, opposite to
		// the tilt's sign.
		transform.RotateAround (bpTransforms.Foot.position, pcHelper.transform.forward, -tiltAngle);
		// The animation switches only when the tilt crosses the 0.001 threshold; isDrivingHor
		// keeps each call from repeating every frame.
		if (Mathf.Abs (tiltAngle) > 0.001f && !isDrivingHor) {
			pAnim.driveHorizontal (tiltAngle > 0 ? true : false);
			isDrivingHor = true;
		}
		if (Mathf.Abs (tiltAngle) < 0.001f && isDrivingHor) {
			pAnim.driveMove ();
			isDrivingHor = false;
		}
		bpTransforms.Hips.position = hipsRefferObj.transform.position;
		bpTransforms.Hips.rotation = hipsRefferObj.transform.rotation;
		// Only when the platform changes, the height source is moved under that platform's water
		// animation so the vehicle bobs with it. A platform without waterAnimationWave keeps the
		// previous parent.
		if (preLink != pcHelper.CurrentPlatform) {
			preLink = pcHelper.CurrentPlatform;
			waterAnimationWave waWave = preLink.GetComponent<waterAnimationWave>();
			if(waWave) {
				upDownRefferObj.transform.parent = waWave.waterANI;
			}
		}
		if (pAnim.isRunClip) {
			pAnim.driveMove ();
		}
		InputController.instance.freezeEvent = true;
		// While sprinting, the height is left as it stands.
		if(isSprinting) return;
		Vector3 curHipsPos = refferObj.transform.position;
		// For example, water at 2, jpHeight 1, moveOffHeight 0.5 and baseline 0.5 give a height of
		// 3.
		curHipsPos.y = upDownRefferObj.transform.position.y + pcHelper.jpHeight + pcHelper.moveOffHeight - preOffHeight;
		refferObj.transform.position = curHipsPos;
	}

	public float overrideOffHeight {
		get {
			return preOffHeight;
		}
	}

	public void Die() {
		// enabled also works as the alive flag: this guard and PlaneUpdate's early return both
		// read it.
		if (!enabled)
						return;
		enabled = false;
		pAnim.gameOver (GameOverType.Pit);
		ppuListener.freezeSpeedUp = true;
		pcHelper.maxForwardSpeed = 0.1f;
		pcHelper.throwOut ();
		StartCoroutine (DieProc ());
		ValidDatas.instance.stopWaterWake();
	}

	System.Collections.IEnumerator DieProc() {
		float jumpTotalTime = pcHelper.jpMissingTime;
		float preTime = 0f;
		// Lowers moveOffHeight linearly from the baseline to 0 over jpMissingTime. For example,
		// halfway through, it is half the baseline.
		while (preTime < jumpTotalTime) {
			float lerpValue = preTime / jumpTotalTime;
			pcHelper.moveOffHeight = Mathf.Lerp (preOffHeight, 0f, lerpValue);
			preTime += Time.fixedDeltaTime;
			yield return null;
		}
		// Waits for play to stop and then start again before restarting both wakes.
		while (ValidDatas.instance.IsGamePlaying) {
			yield return null;
		}
		while (!ValidDatas.instance.IsGamePlaying) {
			yield return null;
		}
		ValidDatas.instance.startWaterWake ();
		ValidDatas.instance.startFishWaterWake ();
	}

	/// <summary>
	/// Undoes Die: re-enables the component, unfreezes speed-up, restores the baseline offset and
	/// fixes the speed.
	/// </summary>
	public void OnCharacterRelive() {
		enabled = true;
		ppuListener.freezeSpeedUp = false;
		pcHelper.moveOffHeight = preOffHeight;
		pcHelper.FixSpeed ();
	}

	[ExecuteInEditMode]
	void OnDestroy () {
		if(Application.isPlaying) {
			CharacterReliveListener.instance.rEvent -= new CharacterReliveListener.ReliveEvent(OnCharacterRelive);
			pcHelper.cdEvent -= new CarrierDelegate(PlaneUpdate);
		} else {
			CharacterConfig cConfig = FindObjectOfType<CharacterConfig> ();
			cConfig.reInit ();
		}
	}

	public static PlaneListener instance;
	public AudioClip planeClip;
}
