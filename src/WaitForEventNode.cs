using UnityEngine;

/// <summary>
/// Done when a GameSignal equal to <see cref="EventID"/> ("kind:ID", e.g. "clicked:Map") is sent.
/// </summary>
[CreateAssetMenu(fileName = "WaitForEventNode", menuName = "ScriptableObjects/Missions/WaitForEventNode")]
public class WaitForEventNode : TaskBase
{
    public string EventID;
    /// <summary>
    /// Where the trail leads meanwhile; may be null.
    /// </summary>
    public InteractableTargetID customTarget;
}
