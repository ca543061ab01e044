// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: on/off state with its event; a group keeps at most one toggle on (and, without allowSwitchOff, one on once any is).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public ToggleGroup group
        {
            get => m_Group;
            set { SetGroup(value); m_Group = value; }
        }

        bool InActiveGroup => m_Group && m_Group.isActiveAndEnabled && IsActive();

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            // The last toggle on in a group that does not allow switching off stays on.
            if (!value && InActiveGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
            // When the early return above refuses to switch the toggle off, no event fires; Unity
            // instead sets the last toggle back on and still raises onValueChanged with true.
            m_IsOn = value;
            if (value && InActiveGroup) m_Group.NotifyToggleOn(this, sendCallback);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        void SetGroup(ToggleGroup g)
        {
            if (m_Group) m_Group.toggles.Remove(this);
            if (g && IsActive())
            {
                if (!g.toggles.Contains(this)) g.toggles.Add(this);
                if (m_IsOn && g.isActiveAndEnabled) g.NotifyToggleOn(this, true);
            }
        }

        protected override void OnEnable() => SetGroup(m_Group);
        protected override void OnDisable() => SetGroup(null);

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here, whereas Unity reacts only to the left one.
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff => m_AllowSwitchOff;
        public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
        internal bool AnyOtherOn(Toggle toggle) => toggles.Exists(t => t != toggle && t.isOn);

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle) t.Set(false, sendCallback);
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var t in toggles.ToArray()) t.Set(false, sendCallback);
            m_AllowSwitchOff = old;
        }
    }
}
