/// <summary>
/// Kinds of spawned track pieces; InfiniteObjectHistory keys its last-spawn record by them.
/// </summary>
public enum ObjectType { Platform, Scene, Obstacle, Coin, PowerUp }
