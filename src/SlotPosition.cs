// The runner's lanes from left to right.
public enum SlotPosition { Left, Center, Right }
