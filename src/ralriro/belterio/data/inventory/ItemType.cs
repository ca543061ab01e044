namespace ralriro.belterio.data.inventory
{
    /// <summary>
    /// Types of Wearable accessories.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Wearable is 0 and is the default value of the type.
        /// </summary>
        Wearable, Furniture, Pet, Food, Quest
    }
}
