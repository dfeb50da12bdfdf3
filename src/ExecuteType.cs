/// <summary>
/// Two execution kinds; Undefined, as the first member, is the default (0) of an unset field.
/// </summary>
public enum ExecuteType { Undefined, Test }
