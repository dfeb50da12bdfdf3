using UnityEngine;

/// <summary>
/// Decides whether this object may be spawned. The generator gives every prefab its index among
/// the prefabs of its type through assignIndexToObject; this rule stores its own object's index on it.
/// </summary>
public class AppearanceRules : MonoBehaviour {
	// The object is not spawned before the run reaches this distance.
	public float minDistance;

	protected InfiniteObjectHistory infiniteObjectHistory { get { return InfiniteObjectHistory.instance; } }
	protected InfiniteObject thisInfiniteObject { get { return GetComponent<InfiniteObject>(); } }

	public virtual void assignIndexToObject (InfiniteObject infiniteObject, int index) {
		if (infiniteObject == thisInfiniteObject) {
			infiniteObject.localIndex = index;
		}
	}

	public virtual bool canSpawnObject(float distance, ObjectSpawnData spawnData) {
		return distance >= minDistance;
	}
}

[System.Serializable]
public class PlatformPlacementRule
{
	public InfiniteObject platform;
	public bool canSpawn;
	int platformIndex;
	public PlatformPlacementRule(InfiniteObject p, bool c)
	{
		platform = p;
		canSpawn = c;
	}
	/// <summary>
	/// Records the index only when the object is this rule's platform, and reports whether it
	/// matched.
	/// </summary>
	public bool assignIndexToObject (InfiniteObject infiniteObject, int index) {
		if (infiniteObject == platform) {
            platformIndex = index;
            return true;
		}
        return false;
	}
	
	/// <summary>
	/// With canSpawn true, spawning is allowed only on that platform. With false, it is allowed
	/// everywhere except there.
	/// </summary>
	public bool canSpawnObject(int index)
	{
		if (index == platformIndex) {
			return canSpawn;
		}
		return !canSpawn;
	}
}
