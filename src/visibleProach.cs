/// <summary>
/// Two sides, Left and Right; Left is the default value.
/// </summary>
public enum visibleProach { Left, Right }
