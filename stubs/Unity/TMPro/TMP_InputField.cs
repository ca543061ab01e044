// Stand-in for TMPro.TMP_InputField: typing arrives through `text` (set by the host or a test); selecting it with EventSystem.SetSelectedGameObject focuses it from the next LateUpdate, as in TextMeshPro.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, ISelectHandler, IDeselectHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        bool focusPending;

        public OnChangeEvent onValueChanged => m_OnValueChanged;
        public bool isFocused { get; private set; }
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public void OnSelect(BaseEventData eventData) => focusPending = IsActive() && IsInteractable();
        public void OnDeselect(BaseEventData eventData) => focusPending = isFocused = false;
        protected override void OnDisable() => OnDeselect(null);

        protected virtual void LateUpdate()
        {
            if (focusPending) isFocused = true;
            focusPending = false;
        }
    }
}
