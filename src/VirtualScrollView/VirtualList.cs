using VirtualScrollView.data;
using VirtualScrollView.managers;
using UnityEngine;
using UnityEngine.UI;
using VirtualScrollView.managers.layout;

namespace VirtualScrollView
{

    /// <summary>
    /// Runs Awake before scripts in the default order, so the manager exists before they call
    /// InitList.
    /// </summary>
    [DefaultExecutionOrder(-1)]
    public class VirtualList : ScrollRect
    {

        [Header("List Settings")]
        public VirtualListSettings settings;

        private VirtualListManager _manager;

        public SetCellData onSetCellData { get; set; }

        public OnClickCell onClickCell { get; set; }

        public Vector2 cellSize { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // ScrollRect also wakes in the editor; the manager is built only in play mode.
            if (!Application.isPlaying) return;
            // Without a prefab, SetSettings must be called before InitList, or InitList finds no
            // manager.
            if (settings.cellPrefab != null) SetSettings(settings);
        }

        public void SetSettings(VirtualListSettings virtualListSettings)
        {
            settings = virtualListSettings;
            var rt = settings.cellPrefab.transform as RectTransform;
            // Padding is added on both axes, e.g. a 100x40 prefab with padding 10 gives 110x50.
            cellSize = rt.sizeDelta + Vector2.one * settings.padding;

            // Replaces any previous manager, so InitList must be called again afterwards.
            _manager = new(this);
        }

        /// <summary>
        /// Init the list of items.
        /// This sets the total amount of items that this VirtualList will be handling.
        /// All the view-related code is called after this method.
        /// </summary>
        /// <param name="totalItems"></param>
        public void InitList(int totalItems)
        {
            _manager.InitList(totalItems);
        }
    }
}
