namespace ralriro.belterio.main
{
    /// <summary>
    /// Types of Popup.
    /// </summary>
    public enum PopupType
    {
        // Prefabs.
        Task, Intro, Message, Confirm, Warning, Clue, EdibleDialogue, Congrats, Final, None,
        /// <summary>
        /// Wait is 10 and Persistent is 11, after None at 9; Task at 0 is the default.
        /// </summary>
        Wait, Persistent
    }
}
