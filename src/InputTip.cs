/*
 * Plays a looping input hint. The sprite fades in with the shared TrainUIManager tip sprite,
 * slides from fromTransform's position to its own starting position, fades out, and then starts
 * over. TipLoop starts the loop only once. EndTipLoop stops it and hides both sprites.
 */
using UnityEngine;
using System.Collections;

public class InputTip : MonoBehaviour {

	public Transform fromTransform;
	public string tipSpriteName = "PUP";
	
	private Vector3 fromPosition;
	private Vector3 toPosition;

	private bool needWait;
	private UISprite sprite;

	// Use this for initialization
	void Start () 
	{
		fromPosition = fromTransform.position;
		// Both ends are captured once in Start, so moving either transform later does not change
		// the path.
		toPosition = transform.position;

		sprite = GetComponent<UISprite>();
	}

	public void TipLoop()
	{
		// needWait keeps repeated calls from starting parallel loops; only EndTipLoop clears it.
		if(needWait) return;

		needWait = true;

		StartCoroutine(tipLoopProc());
	}

	IEnumerator tipLoopProc()
	{

		UISprite tipSprite = TrainUIManager.instance.tipSprite;
		tipSprite.spriteName = tipSpriteName;

		transform.position = fromPosition;
		float duration = ValidDatas.instance.Time_TipArrowLoopOnce;
		float preTime = 0;

		while(sprite.alpha < 1)
		{
			sprite.alpha += 0.1f;
			tipSprite.alpha = sprite.alpha;
			yield return null;
		}

		while(preTime < duration)
		{
			float lerpValue = preTime / duration;
			transform.position = Vector3.Lerp(fromPosition, toPosition, lerpValue);

			// Advances by fixedDeltaTime once per rendered frame, so with a duration of 1 and a
			// fixedDeltaTime of 0.02 the slide takes 50 frames.
			preTime += Time.fixedDeltaTime;
			yield return null;
		}
		while(sprite.alpha > 0)
		{
			sprite.alpha -= 0.1f;	
			tipSprite.alpha = sprite.alpha;
			yield return null;
		}
		// Each pass starts a fresh coroutine, so the loop runs until StopAllCoroutines in
		// EndTipLoop.
		StartCoroutine(tipLoopProc());
	}

	public void EndTipLoop()
	{
		StopAllCoroutines();
		needWait = false;
		sprite.alpha = 0;
		TrainUIManager.instance.tipSprite.alpha = 0;
	}

}
