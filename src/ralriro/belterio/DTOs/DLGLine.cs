using System;
using System.Collections.Generic;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// One dialogue line; its responses become the player's choice buttons.
    /// </summary>
    [Serializable]
    public class DLGLine
    {
        public string text;
        public List<DLGResponse> responses = new();
    }
}
