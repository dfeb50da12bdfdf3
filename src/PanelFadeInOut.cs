/*
 * Fades all child UISprites, inactive ones included, toward targetAlpha. Start makes them
 * transparent, and Update moves each alpha 15% of the remaining distance per frame. With the
 * default target of 1 the panel fades in: 0, 0.15, 0.28. FadeIn and FadeOut only change the
 * target.
 */
using UnityEngine;
using System.Collections;

public class PanelFadeInOut : MonoBehaviour {

	public UIFadeManager ufManager;
	[HideInInspector]
	public UISprite[] sprites;
	private static PanelFadeInOut pfInOut;

	public bool overRidePFInOut = true;

	public float targetAlpha = 1f;
	[HideInInspector]
	public bool flashed;

	public static PanelFadeInOut getMyFadeInOut(){
		return pfInOut;
	}

	void Awake(){
		if(overRidePFInOut){
			pfInOut = this;
		}
	}

	// Use this for initialization
	void Start () {
		sprites = GetComponentsInChildren<UISprite>(true);
		DisableAll();
	}
	
	// Update is called once per frame
	void Update () {
		foreach(UISprite sprite in sprites){
			Color newColor = sprite.color;
			newColor.a = Mathf.Lerp(newColor.a, targetAlpha, 0.15f);
			sprite.color = newColor;
		}
	}

	public void DisableAll(){
		foreach(UISprite sprite in sprites){
			Color mColor = sprite.color;
			mColor.a = 0;
			sprite.color = mColor;
		}
	}

	public void FadeOut(){
		targetAlpha = 0;
	}

	public void FadeIn(){
		targetAlpha = 1;
	}

	public void Camera_Flash(){
		// Further flashes are ignored until fadeManager no longer holds ufManager's widget.
		if(flashed){
			return;
		}

		flashed = true;
		ufManager.btnClicked();
		StartCoroutine(waitUntilEndFade());
	}

	IEnumerator waitUntilEndFade(){
		while(fadeManager.getMyManager().containSenderSpirite(ufManager.GetComponent<UIWidget>())){
			yield return null;
		}
		flashed = false;
	}
}
