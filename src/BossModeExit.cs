/*
 * During a boss battle, detects the player leaving this trigger, either through OnTriggerExit or
 * through colliderInsert turning false after it was true. It then clears bossBattle and calls
 * FixSpeed.
 */
using UnityEngine;

public class BossModeExit : MonoBehaviour
{
	public static bool bossBattle = false;
	
	private bool triggered;
	
	private PlayerControllerHelper pcHelper {
		get { return PlayerControllerHelper.instance; }
	}
	
	private RUNNNERACHIEVEMENTS ra {
		get { return RUNNNERACHIEVEMENTS.instance; }
	}
	
	void Update ()
	{
		if (!bossBattle)
			return;
		
		if (!this.triggered && this.ra.colliderInsert (this.collider))
			this.triggered = true;
		
		// Passes the player's own collider so the check in OnTriggerExit passes.
		if (this.triggered && !this.ra.colliderInsert (this.collider))
			OnTriggerExit (pcHelper.collider);
	}
	
	void OnTriggerExit (Collider other)
	{
		if (!this.pcHelper || this.pcHelper.collider != other)
			return;
		
		bossBattle = false;
		
        PlayerControllerHelper.instance.FixSpeed();
	}
}
