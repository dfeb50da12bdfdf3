/*
 * When a blade at index i collides, BreakAttackEvent plays the break sound and the optional effect
 * at that blade, removes the blade, disables the linked attack object and shakes the camera.
 */
using UnityEngine;

public class ATT_BREAK_LISTENER : EnemyCollisionEvent
{
	public GameObject disappearEffect;

	public ATT01_Collider_Listener acListener;

	void Start()
	{
		bCollideEvent += BreakAttackEvent;
	}

	public void BreakAttackEvent(int i, System.Collections.Generic.List<BLADE_LISTENER> bList)
	{
		AudioManager.instance.playSoundEffect(SoundEffects.ATTBROKEN_EFFECT, false);

		if (disappearEffect) 
		{
			BeingHitEffect.instance.PlayEffectObject(disappearEffect, bList[i].transform);
		}

		bList[i].RemoveObject();
		
		acListener.DisableATT();
		CameraController.instance.shakeDepth();
	}

	void OnTriggerEnter(Collider other)
	{
	}
}
