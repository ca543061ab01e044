// Stand-in for UnityEngine.UI.ScrollRect: content scrolled within a viewport through the normalized position and the scrollbars; onValueChanged is raised in LateUpdate after the content moved. No dragging or inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Content is never pulled back into the viewport because there is no movement type, elasticity
    /// or clamping, so a normalized position outside 0 to 1 leaves the content there; Unity's
    /// default elastic movement brings it back in LateUpdate.
    /// </summary>
    public enum CanvasUpdate { PostLayout = 2 }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        (Rect view, Rect content)? prev;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public ScrollRectEvent onValueChanged => m_OnValueChanged;
        public Scrollbar horizontalScrollbar => m_HorizontalScrollbar;
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set { Hook(false); m_VerticalScrollbar = value; Hook(onEnabled); } }

        RectTransform viewRect => m_Viewport ? m_Viewport : (RectTransform)transform;

        // The content's rect in its parent's space, placed by anchors, pivot and anchoredPosition as in Unity.
        Rect ContentBounds()
        {
            // Unity maps the content's world corners into the viewport's space, but here scale and
            // rotation are ignored and the rect stays in the parent's space even when the parent
            // is not the viewport.
            var p = m_Content.parent is RectTransform pr ? pr.rect : viewRect.rect;
            var size = m_Content.rect.size;
            var a = m_Content.anchoredPosition;
            float x = p.x + p.width * (m_Content.anchorMin.x + (m_Content.anchorMax.x - m_Content.anchorMin.x) * m_Content.pivot.x) + a.x - size.x * m_Content.pivot.x;
            float y = p.y + p.height * (m_Content.anchorMin.y + (m_Content.anchorMax.y - m_Content.anchorMin.y) * m_Content.pivot.y) + a.y - size.y * m_Content.pivot.y;
            return new Rect(x, y, size.x, size.y);
        }

        float GetNormalized(int axis)
        {
            if (!m_Content) return 0;
            var v = viewRect.rect;
            var c = ContentBounds();
            float viewMin = axis == 0 ? v.x : v.y, viewSize = axis == 0 ? v.width : v.height;
            float contentMin = axis == 0 ? c.x : c.y, contentSize = axis == 0 ? c.width : c.height;
            if (contentSize <= viewSize + 1e-5f) return viewMin > contentMin ? 1 : 0;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        void SetNormalized(float value, int axis)
        {
            if (!m_Content) return;
            var v = viewRect.rect;
            var c = ContentBounds();
            float hidden = axis == 0 ? c.width - v.width : c.height - v.height;
            float delta = (axis == 0 ? v.x : v.y) - value * hidden - (axis == 0 ? c.x : c.y);
            if (MathF.Abs(delta) <= 0.01f) return;
            var a = m_Content.anchoredPosition;
            if (axis == 0) a.x += delta; else a.y += delta;
            m_Content.anchoredPosition = a;
        }

        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }
        public Vector2 normalizedPosition => new Vector2(GetNormalized(0), GetNormalized(1));

        void SetHorizontal(float value) => SetNormalized(value, 0);
        void SetVertical(float value) => SetNormalized(value, 1);
        void Hook(bool on)
        {
            if (m_HorizontalScrollbar) { m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontal); if (on) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontal); }
            if (m_VerticalScrollbar) { m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical); if (on) m_VerticalScrollbar.onValueChanged.AddListener(SetVertical); }
        }

        // Scrollbars show the normalized position, sized by the visible share of the content.
        void UpdateScrollbars()
        {
            var v = viewRect.rect;
            var c = ContentBounds();
            if (m_HorizontalScrollbar)
            {
                m_HorizontalScrollbar.size = c.width > 0 ? Mathf.Clamp01(v.width / c.width) : 1;
                m_HorizontalScrollbar.Set(GetNormalized(0), false);
            }
            if (m_VerticalScrollbar)
            {
                m_VerticalScrollbar.size = c.height > 0 ? Mathf.Clamp01(v.height / c.height) : 1;
                m_VerticalScrollbar.Set(GetNormalized(1), false);
            }
        }

        protected override void OnEnable()
        {
            Hook(true);
            // As a layout rebuild would, after this frame's LateUpdate.
            Engine.endOfFrame.Add(() => { if (this && isActiveAndEnabled && m_Content) Rebuild(CanvasUpdate.PostLayout); });
        }
        protected override void OnDisable() => Hook(false);

        protected virtual void LateUpdate()
        {
            if (!m_Content) return;
            var now = (viewRect.rect, ContentBounds());
            if (prev.Equals(now)) return;
            UpdateScrollbars();
            m_OnValueChanged.Invoke(normalizedPosition);
            prev = now;
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.PostLayout || !m_Content) return;
            UpdateScrollbars();
            prev = (viewRect.rect, ContentBounds());
        }
    }
}
