namespace ralriro.belterio.data.inventory
{
    /// <summary>
    /// One inventory slot: a stack of amount copies of data, or nothing.
    /// </summary>
    public class ItemSlot
    {
        public ItemData data;
        public int amount;

        public bool isEmpty => data == null;
    }
}
