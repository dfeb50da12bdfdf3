/*
 * Plays a one-shot blood splash at a screen point. The sprite is moved there through the UI
 * camera, the panel fades in, the sprite swaps to its second state and scales to "Target", and
 * then the panel fades out. The needWait flag drops any call that arrives while a splash is still
 * running.
 */
using UnityEngine;
using System.Collections;

public class BloodListener : MonoBehaviour {

	public static BloodListener instance;

	public string bloodState_01, bloodState_02;
	public UISprite bloodSprite;

	public Camera uiCam;

	multyTransformConfig mtConfig;
	UIPanel thisPanel;

	bool needWait = false;

	public float fadeInValue = 0.1f, fadeOutValue = 0.1f,scaleTime = 0.25f;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		mtConfig = bloodSprite.GetComponent<multyTransformConfig>();
		thisPanel = GetComponent<UIPanel>();
	}
	
	public void StartBloodAnim(Vector3 screenPoint)
	{
		// Ignored until BloodProc finishes and clears the flag.
		if(needWait)
			return;

		needWait = true;

		Vector3 worldPoint = uiCam.ScreenToWorldPoint(screenPoint);
		// Zero depth puts the sprite on the UI plane, whatever depth the projection produced.
		worldPoint.z = 0;
		bloodSprite.transform.position = worldPoint;

		StartCoroutine(BloodProc());
	}

	IEnumerator BloodProc()
	{
		bloodSprite.spriteName = bloodState_01;
		mtConfig.viewAsStartStatement();

		// With fadeInValue 0.1 this takes about ten frames.
		while(thisPanel.alpha < 1)
		{
			thisPanel.alpha += fadeInValue;
			yield return null;
		}

		bloodSprite.spriteName = bloodState_02;
		mtConfig.lerpToScaleInTime("Target",scaleTime);
		while(mtConfig.needWait)
			yield return null;

		while(thisPanel.alpha > 0)
		{
			thisPanel.alpha -= fadeOutValue;
			yield return null;
		}

		needWait = false;
	}
}
