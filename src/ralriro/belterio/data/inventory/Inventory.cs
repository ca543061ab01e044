using System;

namespace ralriro.belterio.data.inventory
{
    /// <summary>
    /// A fixed number of slots, all present from the start (empty ones included). Copies of an item
    /// stack in one slot; a new item takes the first empty slot.
    /// </summary>
    public class Inventory
    {
        public ItemSlot[] items { get; } = new ItemSlot[20];
        public int inventorySize => items.Length;

        public Inventory()
        {
            for (int i = 0; i < items.Length; i++)
                items[i] = new ItemSlot();
        }

        /// <summary>
        /// Returns false, adding nothing, when the item has no stack yet and every slot is taken.
        /// </summary>
        public bool AddItem(ItemData item, int amount)
        {
            ItemSlot slot = Array.Find(items, x => x.data == item) ?? Array.Find(items, x => x.isEmpty);
            if (slot == null) return false;
            slot.data = item;
            slot.amount += amount;
            return true;
        }

        /// <summary>
        /// Returns false, removing nothing, when fewer than amount copies are held. A slot whose
        /// stack runs out becomes empty.
        /// </summary>
        public bool RemoveItem(ItemData item, int amount)
        {
            ItemSlot slot = Array.Find(items, x => x.data == item);
            if (slot == null || slot.amount < amount) return false;
            slot.amount -= amount;
            if (slot.amount == 0) slot.data = null;
            return true;
        }

        public void SwapItems(int index1, int index2)
        {
            (items[index1], items[index2]) = (items[index2], items[index1]);
        }
    }
}
