using UnityEngine;

/// <summary>
/// Clothes for one gender. Bodies are indexed clothesID * 5 + skinColorID, so clothes holds one
/// texture per skin colour, in skin order.
/// </summary>
[CreateAssetMenu(fileName = "ClothesItem", menuName = "ScriptableObjects/Shop/ClothesItem")]
public class ClothesItem : ShopItem
{
    public bool isMale;
    public Texture[] clothes = new Texture[5];
}
