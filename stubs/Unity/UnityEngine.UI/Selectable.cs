// Stand-in for UnityEngine.UI.Selectable and Button: interactable controls; a click delivered by the host fires the button's onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image => m_TargetGraphic as Image;

        protected override void Awake()
        {
            if (!m_TargetGraphic) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Interactable, and no enclosing CanvasGroup forbids interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // CanvasGroup.ignoreParentGroups is not read; in Unity it stops this walk.
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, whereas Unity reacts only to the left one.
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }
}
