using UnityEngine;

/// <summary>
/// Done when the player interacts with the target.
/// </summary>
[CreateAssetMenu(fileName = "InteractNode", menuName = "ScriptableObjects/Missions/InteractNode")]
public class InteractNode : TaskBase, IInteractionNode
{
    public InteractableTargetID TargetID;

    public InteractableTargetID InteractTarget => TargetID;
}
