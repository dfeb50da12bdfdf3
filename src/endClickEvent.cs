/// <summary>
/// Parameterless callback type; handlers return nothing.
/// </summary>
public delegate void endClickEvent();
