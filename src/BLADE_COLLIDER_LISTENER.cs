/*
 * On trigger entry, forwards the hit to the entering collider's EnemyCollisionEvent, if present.
 */
using UnityEngine;

public class BLADE_COLLIDER_LISTENER : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
		if (!other || other.GetComponent<EnemyCollisionEvent>() == null)
			return;
		EnemyCollisionEvent collisionEvent = other.GetComponent<EnemyCollisionEvent> ();
		collisionEvent.TriggerEvent ();
	}
}
