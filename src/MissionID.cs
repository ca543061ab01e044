using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission (a level's story): its assignments in play order, its popup and its ending cutscene.
/// </summary>
[CreateAssetMenu(fileName = "MissionID", menuName = "ScriptableObjects/Missions/MissionID")]
public class MissionID : ScriptableObject
{
    public PopupInfo popupInfo = new();
    public List<AssignmentGraph> assignments = new();
    /// <summary>
    /// Prefab instantiated when the mission ends (src/MissionEndingCutsceneHelper.cs).
    /// </summary>
    public GameObject endingCutscene;

    /// <summary>
    /// Runtime state set by MissionManager; not saved with the asset.
    /// </summary>
    public AssignmentGraph currentAssignment { get; set; }
}
