using System.Linq;
using ralriro.belterio.interactions;
using ralriro.belterio.main;
using ralriro.belterio.player;
using UnityEngine;

namespace ralriro.belterio.managers
{
    /// <summary>
    /// Drives every IInteractible: targets the nearest active one within interactRange of the player
    /// whose CanInteract holds, shows its prompt and interacts on the E key. Reach is a plain distance
    /// rule, not a physics query.
    /// </summary>
    public class InteractionManager : Singleton<InteractionManager>
    {
        [SerializeField] private float interactRange = 2.5f;

        /// <summary>
        /// Switched off by open panels and dialogues; while off, nothing is targeted.
        /// </summary>
        public bool CanInteract { get; set; } = true;

        private IInteractible target;

        private void Start()
        {
            // DialogueNPC switches interaction back on when its dialogue ends.
            FindObjectOfType<DialogueUI>().OnStartDialogue += () => CanInteract = false;
        }

        private void Update()
        {
            SetTarget(CanInteract ? FindTarget() : null);
            if (target == null) return;

            // Shown every frame, as a target's message may change (e.g. DelegateInteractable).
            InteractPanelUI.Show(target.InteractMessage);
            if (!Input.GetKeyDown(KeyCode.E)) return;

            target.Interact();
            // As in DelegateInteractable: the mission callback runs only for the expected target.
            if (MissionManager.nextTargetInteractionInfo.Item1 == target.id)
                MissionManager.nextTargetInteractionInfo.Item2?.Invoke();
        }

        private IInteractible FindTarget()
        {
            Vector3 playerPos = PlayerController.instance.transform.position;
            return FindObjectsOfType<MonoBehaviour>().OfType<IInteractible>()
                .Select(x => (interactible: x, dist: Vector3.SqrMagnitude(x.transform.position - playerPos)))
                .Where(x => x.dist <= interactRange * interactRange && x.interactible.CanInteract)
                .OrderBy(x => x.dist)
                .Select(x => x.interactible)
                .FirstOrDefault();
        }

        private void SetTarget(IInteractible next)
        {
            if (next == target) return;

            // A target destroyed with its scene is not untargeted.
            if (target as Object) target.OnUntarget();
            target = next;

            if (target == null) InteractPanelUI.Hide();
            else target.OnTarget();
        }
    }
}
