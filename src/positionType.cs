// Thirds of a platform's guide points.
public enum positionType { PositionFront, PositionMiddle, PositionBack }
