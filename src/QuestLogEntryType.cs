/// <summary>
/// Entry kinds; MissionUI nests each Subtask under the nearest preceding Task.
/// </summary>
public enum QuestLogEntryType
{
    None,
    Task,
    Subtask
}
