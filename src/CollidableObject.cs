/// <summary>
/// An object on the track the runner can touch, placed in one of the listed lanes.
/// </summary>
public class CollidableObject : InfiniteObject {
	public SlotPosition[] slotPositions = { SlotPosition.Left, SlotPosition.Center, SlotPosition.Right };

	public override ObjectType getObjectType() { return ObjectType.Obstacle; }

	// One bit per allowed lane: 1 << (int)SlotPosition.
	public int getSlotPositionsMask() {
		int mask = 0;
		for (int i = 0; i < slotPositions.Length; i++) {
			mask |= 1 << (int)slotPositions[i];
		}
		return mask;
	}
}
