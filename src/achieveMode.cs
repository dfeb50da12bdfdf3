// Coin compares thresholds with the run's coins, Score with the score.
public enum achieveMode { Coin, Score }
