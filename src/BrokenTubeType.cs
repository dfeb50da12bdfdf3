/// <summary>
/// A two-valued kind, Enter or Exit; as the first member, Enter is also the default (0).
/// </summary>
public enum BrokenTubeType { Enter, Exit }
