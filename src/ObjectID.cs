using UnityEngine;

/// <summary>
/// Identifies a world object.
/// </summary>
[CreateAssetMenu(fileName = "ObjectID", menuName = "ScriptableObjects/ObjectID")]
public class ObjectID : InteractableTargetID { }
