/// <summary>
/// Two click kinds, BACK with value 0 and START with 1.
/// </summary>
public enum clickType { BACK, START }
