/*
 * Runs an interaction in a fixed order: the OnInteract subscribers first, then a popup if one is
 * configured, then the configured after-interaction step, which by default deactivates the whole
 * GameObject.
 */
using System;
using UnityEngine;
using TMPro;

namespace ralriro.belterio.interactions
{
    /// <summary>
    /// Object that may or may not be disabled after it is interacted with.
    /// </summary>
    public class CollectibleObject : InteractibleObject
    {
        public System.Action OnInteract { get; set; }

        [SerializeField] private AfterInteractAction afterInteractAction = AfterInteractAction.DisableGameObject;
        private enum AfterInteractAction
        {
            None, 
            DisableInteraction,
            DisableGameObject
        }

        [SerializeField] private PopupInfo OnInteractPopupInfo;
        
        public override void Interact()
        {
            OnInteract?.Invoke();

            // A popup is spawned only when its title is non-empty, so leaving the title blank
            // turns the popup off.
            if (!string.IsNullOrEmpty(OnInteractPopupInfo.Title))
            {
                GameManager.instance.mainUI.SpawnNewFromPopupInfo(OnInteractPopupInfo, null);
            }
            
            // None matches no case here and leaves the object usable after the interaction.
            switch (afterInteractAction)
            {
                case AfterInteractAction.DisableInteraction:
                    canInteract = false;
                    break;
                case AfterInteractAction.DisableGameObject:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}
