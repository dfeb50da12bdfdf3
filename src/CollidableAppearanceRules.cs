/// <summary>
/// Adds platform rules to the base spawn rules. assignIndexToObject offers the index to each
/// avoidPlatforms rule in turn and stops at the first that accepts it. canSpawnObject needs three
/// things: the base rules must pass, every rule must accept the last platform's local index from
/// the history, and the object's lane bitmask must overlap spawnData.slotPositions.
/// </summary>
public class CollidableAppearanceRules : AppearanceRules {
	public System.Collections.Generic.List<PlatformPlacementRule>  avoidPlatforms;

	public override void assignIndexToObject (InfiniteObject infiniteObject, int index)
	{
		base.assignIndexToObject (infiniteObject, index);
		for (int i = 0; i < avoidPlatforms.Count; i++) {
			if (avoidPlatforms [i].assignIndexToObject (infiniteObject, index)) {
				break;
			}
		}
    }
	public override bool canSpawnObject(float distance, ObjectSpawnData spawnData)
	{
		if (!base.canSpawnObject (distance, spawnData)) {
			return false;
		}
        for (int i = 0; i < avoidPlatforms.Count; i++)
        {
            if (!avoidPlatforms[i].canSpawnObject(infiniteObjectHistory.getLastLocalIndex(ObjectType.Platform)))
            {
                return false;
            }
        }
        if ((spawnData.slotPositions & (thisInfiniteObject as CollidableObject).getSlotPositionsMask()) == 0)
        {
            return false;
        }
		return true;
	}
}
