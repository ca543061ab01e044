using UnityEngine;

/// <summary>
/// Identifies a quest area.
/// </summary>
[CreateAssetMenu(fileName = "AreaID", menuName = "ScriptableObjects/AreaID")]
public class AreaID : InteractableTargetID { }
