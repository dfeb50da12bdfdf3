using UnityEngine;

/// <summary>
/// Marker component with no behaviour.
/// </summary>
public class standAloneRelivePointGuidar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
