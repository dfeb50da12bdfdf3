/*
 * Shows a short training prompt. Tip plays a sound, sets the sprite, and fades it in by
 * alphaFadePre per frame. It then scales the sprite from minMulty to maxiumMulty times its current
 * scale over maxiumDur and fades it out by alphaFadeBack. tipStart, exposed as isTiping, blocks
 * overlapping tips until the sequence ends.
 */
using UnityEngine;
using System.Collections;

public class TrainStateManager : MonoBehaviour {

	public static TrainStateManager instance;

	private UISprite sprite;
	private multyTransformConfig mtConfig;

	private bool tipStart;

	public float minMulty = 0.8f;
	public float maxiumMulty = 1.3f;
	public float maxiumDur = 1f;
	public float alphaFadePre = 0.5f;
	public float alphaFadeBack = 0.5f;

	public bool isTiping
	{
		get
		{
			return tipStart;
		}
	}

	private void Awake()
	{
		instance = this;
		sprite = GetComponent<UISprite>();
		mtConfig = GetComponent<multyTransformConfig>();
	}

	public void Tip(string info)
	{
		if(tipStart) return;
		tipStart = true;
		AudioManager.instance.playSoundEffect(SoundEffects.READY_GO_EFFECT, false);

		sprite.spriteName = info;
		sprite.MakePixelPerfect();

		// Both scales are taken from the local scale at call time.
		mtConfig.startScale = transform.localScale * minMulty;
		mtConfig.targetScale = transform.localScale * maxiumMulty;


		StartCoroutine(tipProc());
	}

	IEnumerator tipProc()
	{
		while(sprite.alpha < 1)
		{
			// With the default step of 0.5, fading in takes two frames.
			sprite.alpha += alphaFadePre;
			yield return null;
		}

		mtConfig.lerpToScaleInTime("Target", maxiumDur);

		// Waits until mtConfig clears scaleWait after the scale lerp.
		while(mtConfig.scaleWait)
			yield return null;

		while(sprite.alpha > 0)
		{
			sprite.alpha -= alphaFadeBack;
			yield return null;
		}

		tipStart = false;
	}

}
