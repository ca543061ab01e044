namespace ralriro.belterio.lab
{
    /// <summary>
    /// Holds the prompt and answer(s) to a Black Box riddle
    /// </summary>
    internal struct Question
    {
        /// <summary>
        /// Same fields as pets.Question; each namespace keeps its own internal copy.
        /// </summary>
        public string prompt;
        /// <summary>
        /// actual answer, without any other possible answers
        /// </summary>
        public string answer;
    }
}
