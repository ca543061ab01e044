using UnityEngine;

/// <summary>
/// Completes as soon as it starts; shows its popup and sends its OnComplete signal.
/// </summary>
[CreateAssetMenu(fileName = "FillerNode", menuName = "ScriptableObjects/Missions/FillerNode")]
public class FillerNode : TaskBase { }
