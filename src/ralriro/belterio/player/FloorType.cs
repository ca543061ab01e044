namespace ralriro.belterio.player
{
    /// <summary>
    /// Type of floor.
    /// </summary>
    public enum FloorType
    {
        /// <summary>
        /// Members follow the same order as the Steps sounds in SoundType.
        /// </summary>
        Concrete, Sand, Grass, Water, Wood, Carpet, PianoStairs
    }
}
