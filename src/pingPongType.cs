// Horizon moves along the right axis, Vertical along the up axis.
public enum pingPongType { Horizon, Vertical }
