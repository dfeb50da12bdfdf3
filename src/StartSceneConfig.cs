/*
 * Previews the opening camera in the editor only. Start parents the main camera to the scene
 * listener's camera point, Update keeps applying its local pose, and OnDestroy unparents it. In
 * play mode each method returns at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StartSceneConfig : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.isPlaying)
						return;
		Camera.main.transform.parent = opsListener.cameraPoint;
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.isPlaying)
						return;
		Camera.main.transform.localPosition = opsListener.cameraLocalPosition;
		Camera.main.transform.localEulerAngles = opsListener.cameraLocalAngles;
	}

	OPENSCENE01LISTENER opsListener {
		get {
			return GetComponent<OPENSCENE01LISTENER> ();
		}
	}

	void OnDestroy () {
		if (Application.isPlaying)
						return;
		Camera.main.transform.parent = null;
	}
}
