using UnityEngine;

/// <summary>
/// Identifies an NPC.
/// </summary>
[CreateAssetMenu(fileName = "NPCID", menuName = "ScriptableObjects/NPCID")]
public class NPCID : InteractableTargetID { }
