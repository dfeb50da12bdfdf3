/*
 * On a blade collision, sends BreakAttack to the current boss, plays the hit effect once the boss
 * AI has started, and removes the blade.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossColliderListener : EnemyCollisionEvent
{
	public GameObject breakAttackEffect;
	
	void Start ()
	{
		bCollideEvent += BreakAttackEvent;
	}
	
	public void BreakAttackEvent (int i, List<BLADE_LISTENER> bList)
	{
		Boss01_AI_Listener.instance.SendMessage ("BreakAttack", SendMessageOptions.DontRequireReceiver);
		
		if (breakAttackEffect && Boss01_AI_Listener.instance.isAIStarted)
			BeingHitEffect.instance.PlayEffectObject (breakAttackEffect, bList [i].transform);
		
		// The blade at index i is removed even when no effect is played.
		bList [i].RemoveObject ();
	}
	
	void OnTriggerEnter (Collider other)
	{
	}
}
