/*
 * Interactible that opens the travel panel; it skips mission gating and is unavailable while that
 * panel is already open.
 */
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.ui;
using UnityEngine;

namespace ralriro.belterio.interactions.location
{
    public class TravelControl : InteractibleObject
    {
        public override bool CanInteract => canInteract && enabled && !GameManager.instance.mainUI.travel.isOpen;
        
        public override void Interact()
        {
            GameManager.instance.mainUI.travel.Open();
        }
    }
}
