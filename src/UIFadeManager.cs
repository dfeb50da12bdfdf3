/*
 * Lets a button hand its first child UIWidget to the fadeManager singleton for a colour or scale
 * fade, using this component's inspector settings. A click records the button in a static field,
 * then waits frame by frame for the fade manager to exist before registering. Disabling stops that
 * wait and stops the fade, restoring the widget if relive is set.
 */
using UnityEngine;
using System.Collections;

public class UIFadeManager : MonoBehaviour {
	public static UIFadeManager pushingButton;
	public enum fadeMode{
		Color,
		Scale,
	}
	public fadeMode fMode;
	public Color tweenColor = Color.white;
	private UIWidget fmSprite;
	/// <summary>
	/// In colour mode, -1 means a single non-looping fade. In scale mode, -1 loops until stopped.
	/// Other values give the number of round trips.
	/// </summary>
	public int time = -1;
	public int frameCount = 12;
	public float lerpKey = 12;
	public float scale = 1.2f;
	public bool colorRelive = true;
	public bool scaleRelive = true;

	public bool isFading{
		get{
			// Includes inactive children and this object itself. Indexing [0] throws when no
			// widget is found.
			return fadeManager.getMyManager().containSenderSpirite(GetComponentsInChildren<UIWidget>(true)[0]);
		}
	}

	void OnEnable(){
	}

	IEnumerator waitUntilFadeManager(){
		while(!fadeManager.getMyManager()){
			yield return null;
		}
		startFading (fMode);
	}

	public void startFading(fadeMode fdMode){
		fmSprite = GetComponentsInChildren<UIWidget>(true)[0];
		if(fmSprite&&fdMode==fadeMode.Color)
			fadeManager.getMyManager().AddColorFade(fmSprite,tweenColor,time,frameCount,lerpKey,colorRelive);
		if(fmSprite&&fdMode==fadeMode.Scale)
			fadeManager.getMyManager().AddScaleFade(fmSprite,scale,time,frameCount,lerpKey,scaleRelive);
	}

	public void btnClicked(){
		pushingButton = this;
		StartCoroutine (waitUntilFadeManager ());
	}

	public void OnDisable(){
		StopAllCoroutines ();
		if(fadeManager.getMyManager()){
			fadeManager.getMyManager().StopFade(fmSprite);
		}
	}
}
