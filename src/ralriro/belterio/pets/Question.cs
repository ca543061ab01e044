namespace ralriro.belterio.pets
{
    /// <summary>
    /// Holds the prompt and answer(s) to a Black Box riddle
    /// </summary>
    internal struct Question
    {
        /// <summary>
        /// Internal, so it is visible only inside this assembly.
        /// </summary>
        public string prompt;
        /// <summary>
        /// actual answer, without any other possible answers
        /// </summary>
        public string answer;
    }
}
