using UnityEngine;

public class BLADE_COLLIDER_LISTENER : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
		// Only colliders that carry an EnemyCollisionEvent fire it.
		if (!other || other.GetComponent<EnemyCollisionEvent>() == null)
			return;
		EnemyCollisionEvent _collidEve = other.GetComponent<EnemyCollisionEvent> ();
		_collidEve.TriggerEvent ();
	}
}
