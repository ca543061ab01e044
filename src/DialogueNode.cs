using System.Collections.Generic;
using ralriro.belterio.DTOs;
using UnityEngine;

/// <summary>
/// Talk to an NPC: interacting with it plays the lines; done when the dialogue ends.
/// </summary>
[CreateAssetMenu(fileName = "DialogueNode", menuName = "ScriptableObjects/Missions/DialogueNode")]
public class DialogueNode : TaskBase, IInteractionNode
{
    /// <summary>
    /// The NPC to talk to, also the speaker shown.
    /// </summary>
    public NPCID TargetID;
    public List<DLGLine> dialogueLines = new();

    public InteractableTargetID InteractTarget => TargetID;
}
