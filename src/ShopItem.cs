using UnityEngine;

/// <summary>
/// An item sold in a shop. ID is the string kept in the saved inventory; furniture IDs equal the
/// names of the hotspot items they unlock.
/// </summary>
[CreateAssetMenu(fileName = "ShopItem", menuName = "ScriptableObjects/Shop/ShopItem")]
public class ShopItem : ScriptableObject
{
    public string ID;
    public string displayName;
    public Sprite sprite;
    public int cost;
}
