// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: a UI element's colour, material and raycast flag; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultUIMaterial;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual Material defaultMaterial => defaultUIMaterial ??= new Material();
        public virtual Material material => m_Material ? m_Material : defaultMaterial;
        public virtual Material materialForRendering => material;
        /// <summary>
        /// Empty in this stub, whereas Unity marks the layout, vertices and material for rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }
}
