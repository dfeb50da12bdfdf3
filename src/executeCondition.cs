/// <summary>
/// Callback type taking nothing and returning nothing.
/// </summary>
public delegate void executeCondition();
