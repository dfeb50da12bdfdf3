// RandomSlot (the default) leaves the lane to chance; the others pin the row to one lane.
public enum coinPutStyle { RandomSlot, LeftSlotOnly, MiddleSlotOnly, RightSlotOnly }
