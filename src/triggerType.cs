// Hurt first: an obstacle hurts until it is switched to Walk or Death.
public enum triggerType { Hurt, Walk, Death }
