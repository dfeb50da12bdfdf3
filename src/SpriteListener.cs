/*
 * Plays a purchase sound when created. Action slides the object to a target, holds it there for
 * stayTime, slides it back, and then releases its whole UI root through NGUIDelloc.
 */
using UnityEngine;
using System.Collections;
using System;

public class SpriteListener : MonoBehaviour {

	public float transitionInTime = 0.25f;
	
	public float transitionOutTime = 0.25f;
	
	public float stayTime = 0.5f;
	
	void Start () {
		AudioManager.instance.playSoundEffect(SoundEffects.BUYSUCCESSEFFECT,false);
	}
	
	public void Action(Vector3 targetPosition)
	{		
		Vector3 prePos = this.transform.position;
		// Taking the target's y first means both slides move only in x and z, and the object ends
		// at the target's height.
		prePos.y = targetPosition.y;
		this.transform.position = prePos;
		StartCoroutine(switchToTargetProc(targetPosition));
	}
	
	IEnumerator switchToTargetProc(Vector3 targetPosition)
	{
		Vector3 prePosition = this.transform.position;
		
		float preTime = 0.0f;
		while(preTime < this.transitionInTime)
		{
			float lerpValue = preTime / this.transitionInTime;
			// Lerping from the current position by a growing fraction eases the motion. The loop
			// stops on time rather than distance, so the exact target is assigned afterwards.
			this.transform.position = Vector3.Lerp(this.transform.position,targetPosition,lerpValue);
			preTime += Time.fixedDeltaTime;
			
			yield return null;
		}
		
		this.transform.position = targetPosition;
		
		yield return new WaitForSeconds(this.stayTime);
		
		preTime = 0.0f;
		
		while(preTime < this.transitionOutTime)
		{
			float lerpValue = preTime / this.transitionOutTime;
			this.transform.position = Vector3.Lerp(this.transform.position,prePosition,lerpValue);
			preTime += Time.fixedDeltaTime;
			
			yield return null;
		}
		
		this.transform.position = prePosition;
		
		NGUIDelloc.getMyDelloc().ReleasePanel(this.transform.root.gameObject);
	}
}
