/*
 * Implements a talkable NPC that only offers interaction while the mission system's next
 * interaction target is this NPC's id. Update shows the highlight meshes under a child named
 * LightBulb while interaction is possible, and turns the NPC toward the player during dialogue or
 * back to its starting facing otherwise. Interact opens the dialogue, and StartDialogue stages the
 * player and camera, then waits for the dialogue UI's end event. InteractibleNpc supplies the
 * shared IInteractible members.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ralriro.belterio.managers;
using ralriro.belterio.main;
using ralriro.belterio.interactions;
using ralriro.belterio.player;

namespace ralriro.belterio.characters.npc.types
{
    public class DialogueNPC : InteractibleNpc
    {
        protected DialogueUI dialogueUI => GameManager.instance.mainUI.dialogueUi;

        /// <summary>
        /// Temporary NPCs hide themselves in Start unless the mission target is their own id.
        /// Update also hides them when a different NPCID with the same location and display name
        /// becomes the target.
        /// </summary>
        [SerializeField] private bool isTemporary;

        [Range(0, 4)]
        public int FacePose;

        private List<MeshRenderer> hlMeshes = new();
        private Vector3 initialForward;

        public bool isOnDialogue { get; set; }

        /// <summary>
        /// The cast to object makes this a reference comparison, so the target must be the very
        /// same id instance, not merely an equal one.
        /// </summary>
        public override bool CanInteract { get => base.CanInteract && !isOnDialogue && (object)MissionManager.nextTargetInteractionInfo.Item1 == id; }

        protected virtual void Start()
        {
            Transform lightBulb = transform.Find("LightBulb");

            if (lightBulb != null) 
            {
                hlMeshes = lightBulb.GetComponentsInChildren<MeshRenderer>().ToList();
            }

            initialForward = transform.forward;

            ToggleLightbulb(false);

            if (isTemporary && (object)MissionManager.nextTargetInteractionInfo.Item1 != npcID) 
            {
                gameObject.SetActive(false);
            }
        }

        private void ToggleLightbulb(bool showBulb) 
        {
            foreach (var hlMesh in hlMeshes)
            {
                hlMesh.gameObject.SetActive(showBulb);
            }
        }

        private void Update()
        {
            if (isTemporary && npcID != null) 
			{
                var interactableInfo = MissionManager.nextTargetInteractionInfo.Item1 as NPCID;
                if (interactableInfo is not null && interactableInfo != npcID && interactableInfo.location == this.npcID.location && interactableInfo.DisplayName == this.npcID.DisplayName)
                    gameObject.SetActive(false);
            }

            ToggleLightbulb(CanInteract);

            Quaternion targetRotation;

            if (isOnDialogue)
            {
                Vector3 diff = (player.transform.position - transform.position);
                diff.y = 0;

                targetRotation = Quaternion.LookRotation(diff);
            }
            else
            {
                Vector3 forward = initialForward;
                forward.y = 0;

                targetRotation = Quaternion.LookRotation(forward);
            }

            // Turns at most 180 degrees per second, so a full about-turn takes about a second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 180 * Time.deltaTime);
        }

        public override void OnTarget()
        {
            ChangeMeshesColor(Color.green);
        }

        public override void OnUntarget()
        {
            ChangeMeshesColor(Color.white);
        }

        private void ChangeMeshesColor(Color color)
        {
            foreach (var hlMesh in hlMeshes)
            {
                hlMesh.material.color = color;
            }
        }

        public override void Interact()
        {
            isOnDialogue = true;
            // Clearing the base flag keeps CanInteract false until ExitDelegate restores it.
            canInteract = false;

            StartDialogue();
        }

        protected virtual void StartDialogue()
        {
            PlayerCamera.instance.enabled = false;
            // Runs once, in place of the next PlayerController frame. It puts the player 2 units
            // in front of the NPC facing it. The camera goes over the midpoint, one unit up and 2
            // units to the side, aimed half a unit above the midpoint. The player component is
            // switched back on 0.1 seconds later.
            PlayerController.UpdateOverride = () =>
            {
                player.enabled = false;
                player.transform.position = transform.position + transform.forward.normalized * 2;

                player.transform.LookAt(transform.position);

                Vector3 dir = (player.transform.position - transform.position);
                float dist = dir.magnitude * 0.5f;
                dir.y = 0f;
                dir.Normalize();

                PlayerCamera.instance.transform.position = transform.position + (dir * dist) + Vector3.up + Vector3.Cross(dir, Vector3.down).normalized * 2;
                PlayerCamera.instance.transform.LookAt(Vector3.Lerp(player.transform.position, transform.position, 0.5f) + Vector3.up * 0.5f);

                DOVirtual.DelayedCall(0.1f, () => player.enabled = true);
            };

            // ExitDelegate removes itself, so repeated conversations don't stack handlers.
            dialogueUI.OnEndDialogue += ExitDelegate;
        }

        private void ExitDelegate()
        {
            isOnDialogue = false;
            dialogueUI.OnEndDialogue -= ExitDelegate;
            InteractionManager.instance.CanInteract = true;
            canInteract = true;
            PlayerCamera.instance.enabled = true;
        }
    }

    public abstract class InteractibleNpc : BaseNPC, IInteractible
    {
        public NPCID npcID;

        public abstract void OnTarget();
        public abstract void OnUntarget();

        /// <summary>
        /// npcID serves as the identity that CanInteract compares with the mission's next target.
        /// </summary>
        public InteractableTargetID id => npcID;
        
        Transform IInteractible.transform => base.transform;

        /// <summary>
        /// Uses customTrailPos when it is assigned, otherwise the NPC's own position.
        /// </summary>
        public virtual Vector3 trailTargetPos => customTrailPos ? customTrailPos.position : transform.position;

        public Transform customTrailPos;

        protected PlayerController player => GameManager.instance.player;

        public virtual string InteractMessage => "Talk to " + npcID.DisplayName;

        public virtual bool CanInteract { get => canInteract && enabled; }

        public string KeyToTrigger { get => null; }

        public abstract void Interact();
        protected bool canInteract = true;
    }
}
