// The swipe a training box asks for.
public enum TrainItem { itemUp, itemDown, itemLeft, itemRight }
