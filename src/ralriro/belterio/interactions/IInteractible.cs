using ralriro.belterio.data;
using UnityEngine;

namespace ralriro.belterio.interactions
{
    /// <summary>
    /// All Interactible objects and characters use this Interface.
    /// </summary>
    public interface IInteractible
    {
        InteractableTargetID id { get; }

        /// <summary>
        /// Matches Component.transform, so a MonoBehaviour implements it without extra code.
        /// </summary>
        Transform transform { get; }

        bool CanInteract { get; }

        string InteractMessage { get; }

        void OnTarget();

        void OnUntarget();

        void Interact();
    }
}
