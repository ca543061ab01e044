using UnityEngine;

namespace ralriro.belterio.data.inventory
{
    /// <summary>
    /// An item that can sit in an Inventory; the asset name is shown as the item's name.
    /// </summary>
    [CreateAssetMenu(fileName = "ItemData", menuName = "ScriptableObjects/ItemData")]
    public class ItemData : ScriptableObject
    {
        public ItemType type;
        public Sprite spr;
    }
}
