/// <summary>
/// Serializable mission, assignment and task counters for a game session's mission progress.
/// </summary>
[System.Serializable]
public class MissionProgressData
{
    public int currentMissionID = 0;

    public int currentAssignmentID = 0;

    public int currentTaskID = 0;
}
