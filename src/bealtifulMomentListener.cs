/*
 * On start, loads the image file named by PlayingCameraAdjust's fileName(0) into this object's
 * UITexture. It also snaps to the Start state and lerps to the Target scale and position in 0.25
 * s. On destroy, it destroys the loaded texture and forces a garbage collection to release its
 * memory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class bealtifulMomentListener : MonoBehaviour {
	private multyTransformConfig mtconfig;
	private UITexture uiTex;
	// Use this for initialization
	void Start () {
		uiTex = GetComponent<UITexture> ();
		StartCoroutine (resumeTexture ());
		mtconfig = GetComponent<multyTransformConfig> ();
		mtconfig.viewAsStartStatement ();
		mtconfig.lerpToScaleInTime ("Target", 0.25f);
		mtconfig.lerpToStatePointInTime ("Target", 0.25f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator resumeTexture(){
		WWW www = new WWW("file:///"+PlayingCameraAdjust.getMyCameraAdjust().fileName(0));
		while(!www.isDone){
			yield return www;
		}
		uiTex.mainTexture = www.texture;
		www.Dispose();
	}
	
	void OnDestroy(){
		if(!uiTex)
			return;
		// The texture created by WWW is not freed automatically, so it is destroyed explicitly.
		Destroy(uiTex.mainTexture);
		uiTex.mainTexture = null;
		System.GC.Collect ();
	}
}
