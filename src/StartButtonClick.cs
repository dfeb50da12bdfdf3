using UnityEngine;

/// <summary>
/// Attached for inspector use; has no behavior.
/// </summary>
public class StartButtonClick : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
}
