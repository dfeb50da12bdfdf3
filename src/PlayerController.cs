using UnityEngine;
using System.Collections;

/// <summary>
/// The runner's action layer beside PlayerControllerHelper: jump, slide, lane change and power-up
/// visuals. Movement itself is done by the active helper (PlayerControllerHelper.instance, which is
/// the car's helper while riding one).
/// </summary>
public class PlayerController : MonoBehaviour {
	public static PlayerController instance;
	// Jump apex height and (negative) gravity; the helper derives its launch speed from them.
	public float jumpHeight = 2f;
	public float gravity = -20f;
	public float slideDuration = 0.6f;
	// Big trigger collider with CoinMagnetTrigger on it; active only while the magnet runs.
	public GameObject coinMagnetTrigger;
	public GameObject speedUpEffect;
	public GameObject invincibleEffect;
	bool isSliding;
	Vector3 colliderSize, colliderCenter;
	PlayerAnimation pAnimation;

	PlayerControllerHelper pcHelper { get { return PlayerControllerHelper.instance; } }

	public bool IsSliding { get { return isSliding; } }

	void Awake () {
		if (!instance)
			instance = this;
		pAnimation = GetComponent<PlayerAnimation> ();
		BoxCollider box = collider as BoxCollider;
		if (box) {
			colliderSize = box.size;
			colliderCenter = box.center;
		}
	}

	public void startGame () {
		PlayerAnimation.freezeClip = false;
		activatePowerUp (PowerUpTypes.CoinMagnet, false);
		activatePowerUp (PowerUpTypes.SpeedIncrease, false);
		activatePowerUp (PowerUpTypes.Invincibility, false);
		pAnimation.run ();
	}

	// A forced jump (a track trigger) goes through even while the body is frozen or easing lanes.
	// Returns whether a jump is now under way.
	public bool jump (bool force) {
		PlayerControllerHelper pc = pcHelper;
		if (!pc || pc.IsJumping)
			return false;
		if (!force && (PlayerAnimation.freezeClip || pc.slnWait))
			return false;
		slideBreak ();
		pc.ExecuteJump ();
		return pc.IsJumping;
	}

	// On a fly-over wall a down swipe changes the wall slot instead.
	public void slide () {
		PlayerControllerHelper pc = pcHelper;
		if (flyOverTriggerListener.enterFlyOver) {
			pc.SlotDown ();
			return;
		}
		if (pc.IsJumping || PlayerAnimation.freezeClip)
			return;
		StopAllCoroutines ();
		isSliding = true;
		pAnimation.slide ();
		BoxCollider box = collider as BoxCollider;
		if (box) {
			// Halves the body's height, keeping its feet where they were.
			Vector3 size = colliderSize, center = colliderCenter;
			size.y *= 0.5f;
			center.y -= size.y * 0.5f;
			box.size = size;
			box.center = center;
		}
		StartCoroutine (slideProc ());
	}

	IEnumerator slideProc () {
		float preTime = 0;
		while (preTime < slideDuration) {
			// The helper is disabled during a pause, and the slide time stands still then.
			if (pcHelper.enabled)
				preTime += Time.deltaTime;
			yield return null;
		}
		slideBreak ();
	}

	public void slideBreak () {
		if (!isSliding)
			return;
		isSliding = false;
		StopAllCoroutines ();
		BoxCollider box = collider as BoxCollider;
		if (box) {
			box.size = colliderSize;
			box.center = colliderCenter;
		}
		if (!PlayerAnimation.freezeClip)
			pAnimation.run ();
	}

	public void changeSlots (bool right) {
		pcHelper.changeSlot (right);
	}

	public void changeSlots (SlotPosition slot) {
		PlayerControllerHelper pc = pcHelper;
		if (pc.freezeSlot)
			return;
		pc.changeSlot (slot == SlotPosition.Left ? -pc.MaxRange : (slot == SlotPosition.Right ? pc.MaxRange : 0f));
	}

	// The lane the runner is heading for; lanes sit at -MaxRange, 0 and MaxRange.
	public SlotPosition getCurrentSlotPosition () {
		PlayerControllerHelper pc = pcHelper;
		if (pc.HorMove < -pc.MaxRange * 0.5f)
			return SlotPosition.Left;
		if (pc.HorMove > pc.MaxRange * 0.5f)
			return SlotPosition.Right;
		return SlotPosition.Center;
	}

	// Shows or hides what a power-up puts on the runner; the timing is PlayerPowerUpListener's.
	public void activatePowerUp (PowerUpTypes pTypes, bool activate = true) {
		GameObject target = null;
		if (pTypes == PowerUpTypes.CoinMagnet)
			target = coinMagnetTrigger;
		else if (pTypes == PowerUpTypes.SpeedIncrease)
			target = speedUpEffect;
		else if (pTypes == PowerUpTypes.Invincibility)
			target = invincibleEffect;
		if (target)
			target.SetActive (activate);
	}
}
