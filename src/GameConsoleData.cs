/// <summary>
/// Serializable exercise position of a game session; the session part starts at -1 rather than 0.
/// </summary>
[System.Serializable]
public class GameConsoleData
{
    public int currentLevelID = 0;

    public int currentUnitID = 0;

    public int currentSessionID = -1;

    public int currentExerciseID = 0;

    public int currentExerciseRating = 0;
}
