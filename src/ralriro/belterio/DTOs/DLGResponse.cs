using System;

namespace ralriro.belterio.DTOs
{
    /// <summary>
    /// A choice the player can pick and the NPC's reply to it.
    /// </summary>
    [Serializable]
    public class DLGResponse
    {
        public string playerAnswer;
        public string NPCResponse;
    }
}
