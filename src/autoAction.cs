/// <summary>
/// Chooses between two automatic moves, a jump or a slide.
/// </summary>
public enum autoAction { ActionJump, ActionSlide }
