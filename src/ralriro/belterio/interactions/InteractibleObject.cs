/*
 * Defines the contract that targeting code uses for interactibles, plus a default component
 * implementing it. The component is usable while its flag and the component itself are enabled. If
 * it has an itemID, it is also usable only while that id is the mission's next target. Targeting
 * tints its material green and untargeting restores the colour read at Start. Interacting
 * dispatches the item name, plays a sound and fires the inspector event.
 */
using ralriro.belterio.db;
using ralriro.belterio.characters;
using ralriro.belterio.managers;
using ralriro.belterio.mission;
using UnityEngine;
using UnityEngine.Events;


namespace ralriro.belterio.interactions
{
    public interface IInteractible
    {
        Transform transform { get; }

        /// <summary>
        /// The transform used by the trail. If not assigned, will default to the transform of the interactible object.
        /// </summary>
        public Vector3 trailTargetPos => transform.position;

        InteractableTargetID id { get; }

        bool CanInteract { get; }
        string InteractMessage { get; }
        void OnTarget();
        void OnUntarget();
        void Interact();
    }

    // ReSharper disable once CheckNamespace
    public class InteractibleObject : MonoBehaviour, IInteractible
    {
        public ObjectID itemID;
        public Transform customTrailPos;
        [SerializeField] private string overrideInteractMessage;
        [SerializeField] private GameObject interactableIndicator;
        [SerializeField] private bool isTemporary;
        [SerializeField] private UnityEvent OnInteract;

        protected Color defaultColor;
        protected Material mat;


        #region IInteractible
        public virtual Vector3 trailTargetPos => customTrailPos ? customTrailPos.position : transform.position;

        public InteractableTargetID id => itemID;
        public virtual bool CanInteract => canInteract && enabled && CanInteractInternal;

        protected bool canInteract = true;
        public virtual string InteractMessage
        {
            get
            {
                // A null, empty or whitespace-only override counts as unset and yields "Interact".
                if (!string.IsNullOrWhiteSpace(overrideInteractMessage))
                {
                    return overrideInteractMessage;
                }


                return "Interact";
            }
        }

        protected player.PlayerController player => GameManager.instance.player;
        
        private bool CanInteractInternal => 
            itemID == null || MissionManager.nextTargetInteractionInfo.Item1 == itemID;

    
        #endregion

            
        protected virtual void Awake()
        { 
            // Takes the first MeshRenderer on this object or its children; Renderer.material gives
            // that renderer its own material instance, so tinting does not recolour other objects
            // sharing the asset.
            mat = GetComponentInChildren<MeshRenderer>()?.material;
        }

        protected virtual void Start()
        {
            // Read in Start, after every Awake has run, and this is the colour OnUntarget puts
            // back.
            if (mat != null)
                defaultColor = mat.color;

            // Temporary objects that are not the current target deactivate here, once; nothing in
            // this class reactivates them.
            if (isTemporary && MissionManager.nextTargetInteractionInfo.Item1 != itemID)
                gameObject.SetActive(false);
        }

        protected virtual void Update()
        {
            if (!interactableIndicator) return;
            // The indicator follows CanInteract every frame, so it reflects mission changes
            // without needing events.
            interactableIndicator.SetActive(CanInteract);
        }


        public virtual void OnTarget()
        {
            // Without a MeshRenderer in children mat is null and nothing is tinted.
            if (mat != null)
                mat.color = Color.green;
        }

        public virtual void OnUntarget()
        {
            if (mat != null)
                mat.color = defaultColor;
        }

        public virtual void Interact()
        {
            // Only an object with an itemID signals its name.
            if (itemID != null)
                SignalControl.GameSignal.Dispatch(itemID.name);
            // The sound plays and the inspector event fires whether or not a signal was sent
            // above.
            PlayInteractSound();

            OnInteract.Invoke();
        }

        public void PlayInteractSound()
        {
            SoundManager.instance.PlaySound(SoundType.ButtonCommon);
        }
    }
}
