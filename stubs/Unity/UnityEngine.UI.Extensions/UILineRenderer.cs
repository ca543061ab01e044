// Stand-in for UnityEngine.UI.Extensions.UILineRenderer: a UI line through its points; no drawing, the points are the state.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Graphic
    {
        [SerializeField] Vector2[] m_points = new Vector2[0];

        /// <summary>The array itself: callers edit it in place.</summary>
        public Vector2[] Points
        {
            get => m_points;
            set
            {
                m_points = value;
                SetAllDirty();
            }
        }
    }
}
