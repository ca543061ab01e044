namespace ralriro.belterio.db
{
    /// <summary>
    /// Type of Quest Node.
    /// Determines the prefab used.
    /// Also used in Quest to create items.
    /// </summary>
    public enum QuestNodeType
    {
        /// <summary>
        /// Order sets the numeric values: Dialogue is 0 and Parent is 15.
        /// </summary>
        Dialogue, Session, Exercise, Clue, QuestItem, Enter, ShopItem,
        Interact, MiniGame, Quest, Video, Chant, UI, Message, Congrats,
        Parent
    }
}
