namespace ralriro.belterio.multi2
{
    /// <summary>
    /// Single question for the missing letter game
    /// </summary>
    internal struct Question
    {
        /// <summary>
        /// Complete, correct word
        /// </summary>
        public string correct;
        /// <summary>
        /// Question given to the player, contains a gap
        /// </summary>
        public string missing;
        /// <summary>
        /// The actual letter that is correct
        /// </summary>
        public string letter;
        /// <summary>
        /// Several letters to choose from
        /// </summary>
        public string[] letters;
    }
}
