using ralriro.belterio.db;
using UnityEngine;

namespace ralriro.belterio.interactions
{
    /// <summary>
    /// All Physical objects that can have Quest features use this interface.
    /// </summary>
    public interface IQuestObject
    {
        string id { get; }

        void Setup(string ID);

        /// <summary>
        /// Unlike IInteractible, this is named tr, so a MonoBehaviour must implement it itself.
        /// </summary>
        Transform tr { get; }
    }
}
