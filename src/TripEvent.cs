/// <summary>
/// Callback taking one bool, named right, and returning nothing.
/// </summary>
public delegate void TripEvent(bool right);
