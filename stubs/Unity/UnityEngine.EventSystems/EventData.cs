// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData: what the host passes to the handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        /// <summary>The objects under the pointer, filled by the host.</summary>
        public List<GameObject> hovered = new List<GameObject>();
    }
}
