using UnityEngine;

/// <summary>
/// Empty component, probably kept as a marker on obstacle objects.
/// </summary>
public class obstacleJumpTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
