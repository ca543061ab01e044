// Stand-in for UnityEngine.UI's layout and effect components (CanvasScaler, AspectRatioFitter, GraphicRaycaster, Shadow): their settings only, as nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour
    {
        /// <summary>
        /// Only EnvelopeParent is named; the default 0, which is None in Unity, has no name here.
        /// </summary>
        public enum AspectMode { EnvelopeParent = 4 }
        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1f;
        public AspectMode aspectMode { get => m_AspectMode; set => m_AspectMode = value; }
        public float aspectRatio { get => m_AspectRatio; set => m_AspectRatio = value; }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour { }

    public class Shadow : UIBehaviour
    {
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
    }
}
