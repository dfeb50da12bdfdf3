/// <summary>
/// Where the generator is about to spawn: slotPositions is the mask of free lanes,
/// bit (1 &lt;&lt; (int)SlotPosition) per lane, matched against CollidableObject.getSlotPositionsMask.
/// </summary>
public class ObjectSpawnData {
	public int slotPositions;
}
