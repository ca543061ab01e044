/*
 * Forwards targeting and interaction either to a dialogue NPC or to the original interactible. It
 * picks the NPC when no original is set or when the NPC is the mission's next target. It is
 * unavailable while that NPC is in dialogue.
 */
using ralriro.belterio.characters.npc.types;

namespace ralriro.belterio.interactions.objects
{
    public class DelegateInteractable : InteractibleObject
    {
        public DialogueNPC delegateTarget;
        public InteractibleObject originalInteractible;

        private IInteractible target => originalInteractible == null
            ? delegateTarget
            : MissionManager.nextTargetInteractionInfo.Item1 == delegateTarget.id
                ? delegateTarget
                : originalInteractible;

        public override string InteractMessage => target.InteractMessage;

        public override bool CanInteract => !delegateTarget.isOnDialogue && target.CanInteract;

        protected override void Update()
        {
            if (originalInteractible == null) return;
            
            // Disables the original whenever the NPC is chosen, which also makes its own
            // CanInteract false and stops its Update.
            originalInteractible.enabled = originalInteractible == target;
        }

        public override void OnTarget()
        {
            target.OnTarget();
        }

        public override void OnUntarget()
        {
            target.OnUntarget();
        }

        public override void Interact()
        {
            target.Interact();
            // After forwarding, runs the mission's next-target callback when the chosen target's
            // id is that next target.
            if (MissionManager.nextTargetInteractionInfo.Item1 == target.id)
                MissionManager.nextTargetInteractionInfo.Item2?.Invoke();
        }
    }
}
