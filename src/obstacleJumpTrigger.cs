using UnityEngine;

/// <summary>
/// Empty component; it holds no state or behaviour of its own.
/// </summary>
public class obstacleJumpTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
