using UnityEngine;

public class propGrooveListener : MonoBehaviour {

	public string propGrooveFrameName;
	private GameObject propGrooveFrame;

	// Use this for initialization
	void Start () 
	{
		// Loads the frame once at Start, by name and screen resolution.
		propGrooveFrame = MenuLoader.getMyMenuLoader().loadMenuByResolutionAndName(propGrooveFrameName);
	}
	

	// Update is called once per frame
	void Update () 
	{
	}
}
