// All: speed value and state; StateOnly: state without the speed value; ValueOnly: the reverse.
public enum speedUpType { All, StateOnly, ValueOnly }
