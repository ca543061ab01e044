/*
 * Makes a trigger volume into a mission step. The step is finished by interacting with the listed
 * collectibles, after which the area dispatches its areaID name and deactivates itself. When any
 * collider enters, it hides its renderers, forces the helper trail off and may spawn a popup. When
 * a collider leaves, it releases the trail and shows the renderers only while this area is the
 * mission's next target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ralriro.belterio.db;
using ralriro.belterio.characters.npc;
using TMPro;
using System.Linq;
using System;
using ralriro.belterio.managers;
using ralriro.belterio.mission;
using ralriro.belterio.ui;

namespace ralriro.belterio.interactions
{
    public class InteractibleArea : MonoBehaviour
    {
        [SerializeField] private PopupInfo OnEnterMessage;
        public AreaID areaID;
        public List<CollectibleObject> objects;

        private bool triggered;
        private Renderer[] renderers;
        private Collider col;
        /// <summary>
        /// Nearest point on the collider's axis-aligned bounds to the player; while the player is
        /// inside those bounds this is the player's own position.
        /// </summary>
        public Vector3 TrailPosition => col.ClosestPointOnBounds(player.transform.position);
        public bool isActive { get; set; } = true;

        private player.PlayerController player => GameManager.instance.player;
        
        private void Awake()
        {
            renderers = GetComponentsInChildren<Renderer>();
            col = GetComponent<Collider>();
        }

        private void Start()
        {
            // Run once at start so the trail is released and renderer visibility matches the
            // current mission target before any trigger event arrives.
            OnTriggerExit(null);
            
            // Shared by every closure below and counts OnInteract calls, not distinct objects:
            // with three collectibles, the third call completes the area.
            var interactionCounter = 0;
            foreach (var collectible in objects)
            {
                collectible.OnInteract += () =>
                {
                    interactionCounter++;
                    if (interactionCounter >= objects.Count)
                    {
                        SignalControl.GameSignal.Dispatch(areaID.name);
                        gameObject.SetActive(false);
                    }
                };
            }
        }

        private void OnEnable()
        {
            // Runs before Start and again on every re-enable; an empty list could never reach the
            // completion count, so the step is signalled at once.
            if (objects.Count == 0)
            {
                SignalControl.GameSignal.Dispatch(areaID.name);
                Debug.LogError($"{gameObject.name} with ID:{areaID} has no interactable objects.. proceeding quest.");
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (triggered)
                return;
            triggered = false;
            HelperTrail.instance.ForceOff = true;
            
            foreach (var r in renderers)
            {
                r.enabled = false;
            }

            if (!string.IsNullOrEmpty(OnEnterMessage.Title)) GameManager.instance.mainUI.SpawnNewFromPopupInfo(OnEnterMessage);
        }

        private void OnTriggerExit(Collider other)
        {
            HelperTrail.instance.ForceOff = false;
            
            foreach (var r in renderers)
            {
                r.enabled = MissionManager.nextTargetInteractionInfo.Item1 == areaID;
            }
        }
    }
}
