using UnityEngine;

/// <summary>
/// A pet: buying it replaces the current pet instead of entering the inventory.
/// </summary>
[CreateAssetMenu(fileName = "PetItem", menuName = "ScriptableObjects/Shop/PetItem")]
public class PetItem : ShopItem { }
