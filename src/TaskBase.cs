using UnityEngine;

/// <summary>
/// A node of an <see cref="AssignmentGraph"/>. Title of the popup is its quest log row, Message its
/// directions; MissionManager decides by node type when it completes.
/// </summary>
public abstract class TaskBase : ScriptableObject
{
    public PopupInfo popupInfo = new();
    /// <summary>
    /// How the quest log lists it: a Task row, a Subtask under the Task before it, or not at all.
    /// </summary>
    public QuestLogEntryType taskType;
    /// <summary>
    /// GameSignal sent once the task is complete, e.g. "unlock:Jetpack"; empty sends nothing.
    /// </summary>
    public string OnComplete;
    /// <summary>
    /// The following node; null ends the assignment.
    /// </summary>
    public TaskBase next;
}
