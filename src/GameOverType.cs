/// <summary>
/// The ways a run can end; Pit plays death_pit, others death.
/// </summary>
public enum GameOverType { Pit, DuckObstacle, Quit }
