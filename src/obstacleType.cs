// JUMP obstacles lift the runner onto them by their off-height; SLIDE ones keep the runner at ground height.
public enum obstacleType { JUMP, SLIDE }
