using UnityEngine;
using System.Collections;

/// <summary>
/// A chaser that keeps chaseDistance behind the runner once the run starts. It moves only while
/// enabled (PlayerPowerUpListener stops it while the runner is in the air), and closes in to
/// catchDistance when the runner dies.
/// </summary>
public class ChaseController : MonoBehaviour {
	public static ChaseController instance;
	public float chaseDistance = 6f;
	public float catchDistance = 1f;
	public float followLerp = 0.1f;
	Transform target;
	float distance;

	void Awake () {
		instance = this;
	}

	public void startGame () {
		target = PlayerController.instance.transform;
		distance = chaseDistance;
	}

	// A death lets the chaser catch the runner; Quit (sent on relive) sends it back behind.
	public void gameOver (GameOverType type) {
		distance = type == GameOverType.Quit ? chaseDistance : catchDistance;
	}

	void FixedUpdate () {
		if (!target)
			return;
		transform.position = Vector3.Lerp (transform.position, target.position - target.forward * distance, followLerp);
		transform.rotation = Quaternion.Lerp (transform.rotation, target.rotation, followLerp);
	}
}
