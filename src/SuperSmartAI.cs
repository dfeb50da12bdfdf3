/*
 * On entering an AutoChangeSlot trigger while no change is running, stops this component's
 * coroutines and eases horizontalMove toward the slot's value. Leaving such a trigger clears the
 * flag so that another change can start.
 */
using UnityEngine;
using System.Collections;

public class SuperSmartAI : AITemplate 
{
	protected bool slotChanging;
	
	public float hormoveSpeed = 0.1f;
	IEnumerator lerpToTargetHormove(float targetHormove)
	{
		float hormoveKey = 0;
		// The lerp factor grows each unpaused frame, so the value moves faster toward the end;
		// with hormoveSpeed 0.1 it finishes after about ten frames and snaps to the target.
		while(hormoveKey < 1)
		{
			while(paused) yield return null;
			horizontalMove = Mathf.Lerp(horizontalMove, targetHormove, hormoveKey);
			hormoveKey += hormoveSpeed;
			yield return null;
		}
		horizontalMove = targetHormove;

		slotChanging = false;
	}

	protected void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);

		AutoChangeSlot aSlot = other.GetComponent<AutoChangeSlot>();
		if(aSlot && !slotChanging)
		{
			// StopAllCoroutines ends every coroutine started on this component, including a slot
			// change already in progress.
			StopAllCoroutines();
			StartCoroutine(lerpToTargetHormove(aSlot.getSlot()));
			slotChanging = true;
		}
	}

	protected void OnTriggerExit(Collider other)
	{
		base.OnTriggerExit(other);

		AutoChangeSlot aSlot = other.GetComponent<AutoChangeSlot>();
		if(aSlot) 
		{
			slotChanging = false;
		}
	}
	
}
