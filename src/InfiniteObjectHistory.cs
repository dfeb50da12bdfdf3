using System.Collections.Generic;

/// <summary>
/// Records, per object type, the local index of the last object spawned (-1 before any).
/// </summary>
public class InfiniteObjectHistory {
	public static InfiniteObjectHistory instance = new InfiniteObjectHistory();
	Dictionary<ObjectType, int> lastLocalIndex = new Dictionary<ObjectType, int>();

	public void objectSpawned(ObjectType objectType, int localIndex) {
		lastLocalIndex[objectType] = localIndex;
	}

	public int getLastLocalIndex(ObjectType objectType) {
		int index;
		return lastLocalIndex.TryGetValue(objectType, out index) ? index : -1;
	}
}
