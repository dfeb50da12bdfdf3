using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the runner's (or a vehicle's) Animation clips by name and remembers which one was asked
/// for last, so the is*Clip checks tell what the body is doing.
/// </summary>
public class PlayerAnimation : MonoBehaviour {
	// Set by a death clip; input waits on it (InputController) until a relive or a new run clears it.
	public static bool freezeClip = false;
	public string attackAnimationName = "attack";
	public float attackSpeed = 1f;
	string current = string.Empty;

	void Start () {
		init ();
	}

	// The attack state plays at attackSpeed, which PlayerControllerHelper divides the clip length by.
	public void init () {
		if (animation && animation [attackAnimationName] != null)
			animation [attackAnimationName].speed = attackSpeed;
	}

	void play (string clip) {
		current = clip;
		if (animation)
			animation.Play (clip);
	}

	public void run () { play ("run"); }
	public void idle () { play ("idle"); }
	public void jump () { play ("jump"); }
	public void slide () { play ("slide"); }
	public void attack () { play (attackAnimationName); }
	public void Hung () { play ("hung"); }
	public void Drop () { play ("drop"); }
	public void driveMove () { play ("drive_move"); }
	public void driveHorizontal (bool right) { play (right ? "drive_right" : "drive_left"); }
	public void driveCollision () { play ("drive_collision"); }

	public void gameOver (GameOverType type) {
		freezeClip = true;
		play (type == GameOverType.Pit ? "death_pit" : "death");
	}

	public bool isRunClip { get { return current == "run"; } }
	public bool isAttackClip { get { return current == attackAnimationName; } }
	public bool isDriveMoveClip { get { return current == "drive_move"; } }
	public bool isDeathClip { get { return current == "death" || current == "death_pit"; } }
	// True only while the jump clip is still running, so a caller can replay it until landing.
	public bool isJumping { get { return current == "jump" && animation && animation.IsPlaying ("jump"); } }
}
