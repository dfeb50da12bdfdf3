// The moves a tutorial trigger explains.
public enum TutorialType { Jump, Slide, ChangeSlot, Turn }
