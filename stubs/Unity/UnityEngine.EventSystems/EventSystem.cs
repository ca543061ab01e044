// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system and the selected object; pointer events come from the host calling the handler interfaces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        static EventSystem() => Engine.onReset += enabledSystems.Clear;

        /// <summary>The last enabled event system.</summary>
        public static EventSystem current => enabledSystems.LastOrDefault(e => e);
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>Stand-in only: what IsPointerOverGameObject answers, as there is no raycasting.</summary>
        public bool pointerOverUI { get; set; }

        public bool IsPointerOverGameObject() => pointerOverUI;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var data = new BaseEventData(this);
            Send<IDeselectHandler>(currentSelectedGameObject, h => h.OnDeselect(data));
            currentSelectedGameObject = selected;
            Send<ISelectHandler>(selected, h => h.OnSelect(data));
        }

        // As ExecuteEvents does: every handler on the object, skipping disabled behaviours.
        static void Send<T>(GameObject go, System.Action<T> call)
        {
            if (!go) return;
            foreach (var h in go.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
        }

        protected override void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }
        protected override void OnDisable() => enabledSystems.Remove(this);
    }
}
