using System;
using VirtualScrollView.data;
using VirtualScrollView.managers.layout;
using VirtualScrollView.managers.viewport;
using VirtualScrollView.managers.viewport.vertical;

namespace VirtualScrollView.managers
{
    /// <summary>
    /// Joins a VirtualList's viewport and layout: each scroll reports the items in view and the layout
    /// shows pooled cells for them. Cell events go to the list's handlers as they are when the event
    /// fires, so handlers may be added after the list woke. Only vertical lists exist.
    /// </summary>
    public class VirtualListManager
    {
        private readonly IVirtualViewport viewport;
        private readonly IVirtualLayoutManager layout;

        public VirtualListManager(VirtualList list)
        {
            if (list.settings.direction != ListDirection.Vertical)
                throw new NotSupportedException("Only vertical virtual lists are implemented.");

            viewport = new VirtualViewportVertical(list);
            layout = new VirtualLayoutManagerVertical(list)
            {
                onSetCellData = (cell, index) => list.onSetCellData?.Invoke(cell, index),
                onClickCell = (cell, data) => list.onClickCell?.Invoke(cell, data),
            };
            viewport.onChangeIndex = layout.ShowRange;
        }

        public void InitList(int totalItems)
        {
            layout.InitCells(totalItems);
            viewport.InitContent(totalItems);
        }
    }
}
