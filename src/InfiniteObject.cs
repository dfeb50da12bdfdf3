using UnityEngine;

/// <summary>
/// A spawned piece of the endless track (platform, scenery, obstacle, coin, power-up).
/// localIndex is its prefab's index among the prefabs of its type (see AppearanceRules).
/// </summary>
public abstract class InfiniteObject : MonoBehaviour {
	[HideInInspector]
	public int localIndex = -1;

	public abstract ObjectType getObjectType();

	protected virtual void Start() {
		InfiniteObjectHistory.instance.objectSpawned(getObjectType(), localIndex);
	}
}
