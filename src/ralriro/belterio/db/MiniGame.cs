namespace ralriro.belterio.db
{
    /// <summary>
    /// Enum containing all mini-Game types.
    /// </summary>
    public enum MiniGame
    {
        /// <summary>
        /// AirHockey is 0 and is the default value of this type.
        /// </summary>
        AirHockey, PingPong, GalaxyGuardian
    }
}
