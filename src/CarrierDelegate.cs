/// <summary>
/// A callback with no arguments and no result; several handlers can be combined and run in the
/// order added.
/// </summary>
public delegate void CarrierDelegate();
