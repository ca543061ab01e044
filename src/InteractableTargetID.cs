using ralriro.belterio.db;
using UnityEngine;

/// <summary>
/// Identifies something the player can be sent to interact with, and where it is. Compared by reference; its
/// name is the signal sent on interaction.
/// </summary>
public abstract class InteractableTargetID : ScriptableObject, ILocationContainer
{
    public Location location;
    public SubLocation subLocation;
    public string DisplayName;

    Location ILocationContainer.location => location;
    SubLocation ILocationContainer.subLocation => subLocation;
}
