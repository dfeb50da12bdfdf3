/// <summary>
/// Run modes; Normal is first, so it is the default value.
/// </summary>
public enum runType { Normal, Test, BossTest }
