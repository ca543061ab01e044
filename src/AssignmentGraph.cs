using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One assignment: a chain of tasks walked from <see cref="entry"/> along <see cref="TaskBase.next"/>.
/// Subtasks sit in the same chain after their task.
/// </summary>
[CreateAssetMenu(fileName = "AssignmentGraph", menuName = "ScriptableObjects/Missions/AssignmentGraph")]
public class AssignmentGraph : ScriptableObject
{
    public PopupInfo popupInfo = new();
    public TaskBase entry;

    /// <summary>
    /// Runtime state set by MissionManager; not saved with the asset.
    /// </summary>
    public TaskBase currentTask { get; set; }

    /// <summary>
    /// The task after <paramref name="current"/>, or null after the last one.
    /// </summary>
    public TaskBase GetNextTask(TaskBase current) => current.next;

    /// <summary>
    /// Every task from entry in the order GetNextTask walks; the saved task number indexes it.
    /// </summary>
    public IEnumerable<TaskBase> GetOrderedTasks()
    {
        for (var task = entry; task != null; task = GetNextTask(task))
            yield return task;
    }
}
