/*
 * Detects an enemy being hit in two ways. Each frame, when a RendererCollision exists, it asks
 * every blade listener whether it covers this object. The first match gets a kill counted and this
 * component is disabled. Touching the player's collider plays a hit effect and makes the player
 * attack. Both paths end in TriggerEvent, which removes the enemy through its parent's
 * EnemyAnimation, advances the hit chain and plays the attack sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCollisionEvent : MonoBehaviour {

	protected delegate void blistenerCollideDelegate(int i, List<BLADE_LISTENER> bList);

	protected event blistenerCollideDelegate bCollideEvent;

    private PlayerControllerHelper pcHelper{ get { return PlayerControllerHelper.instance; } }

	// Use this for initialization
	void Start () {
		bCollideEvent+=killThroughEvent;
	}
	
	// Update is called once per frame
	void Update () {
		// bCollideEvent stays null until Start subscribes killThroughEvent, so no check runs
		// before that.
		if(!RendererCollision.getMyCollision() || bCollideEvent==null) return;

		List<BLADE_LISTENER> bLists=BLADE_LISTENER.bListenerList;
		for(int i=0; i<bLists.Count; i++){
            if (!bLists[i]) continue;
			if(bLists[i].objectInsert(this.gameObject)){
				bCollideEvent(i, bLists);
				// Only the first blade that reports this object is credited with the kill.
				break;
			}
		}
	}
	
	private void killThroughEvent(int i, List<BLADE_LISTENER> bList)
	{
        bList[i].AddCurrentKillThrough();
		TriggerEvent();
        // Disabling stops Update, so the same enemy cannot be counted again by later frames.
        this.enabled = false;
	}

    void OnTriggerEnter(Collider other)
    {
        if (!pcHelper || other != pcHelper.collider)
        {
            return;
        }
        BeingHitEffect.instance.PlayerAndFollow(BeingHitEffect.instance.effectObject, BodyPartTransforms.instance.FXPoint);
        pcHelper.Attack();
        TriggerEvent();
    }
	
	public void TriggerEvent()
	{
        if (!pcHelper) return;
		// EnemyAnimation is looked up on the parent, not on this object.
		EnemyAnimation eAnim=transform.parent.GetComponent<EnemyAnimation>();
		if(eAnim!=null){
			eAnim.RemoveEnemy();
		}
        if (hitChainListener.getMyChainListener())
        {
            hitChainListener.getMyChainListener().Chain();
        }
		AudioManager.instance.playSoundEffect(SoundEffects.AttackSoundEffect, false);
	}
}
