using UnityEngine;

/// <summary>
/// An accessory for both genders, worn on the head or the body. A prefab carrying HatAccessory
/// hides the hair.
/// </summary>
[CreateAssetMenu(fileName = "AccessoryItem", menuName = "ScriptableObjects/Shop/AccessoryItem")]
public class AccessoryItem : ShopItem
{
    public bool isHead;
    public GameObject itemPrefab;
}
