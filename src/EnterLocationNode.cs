using ralriro.belterio.db;
using UnityEngine;

/// <summary>
/// Done when a scene change ends in <see cref="location"/>.
/// </summary>
[CreateAssetMenu(fileName = "EnterLocationNode", menuName = "ScriptableObjects/Missions/EnterLocationNode")]
public class EnterLocationNode : TaskBase
{
    public Location location;
}
