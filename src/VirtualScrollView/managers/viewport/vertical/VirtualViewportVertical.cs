/*
 * Sets up a vertically scrolling list whose content is tall enough for every cell, then turns the
 * scroll offset into the range of cell indices in view and reports it through onChangeIndex. The
 * constructor locks the list to vertical scrolling, anchors the content to the top edge and reads
 * the viewport height once. InitContent must run before scrolling, because it sets the cell size
 * and content size.
 */
using UnityEngine;
using static VirtualScrollView.managers.viewport.VirtualViewport;

namespace VirtualScrollView.managers.viewport.vertical
{
    public class VirtualViewportVertical : VirtualViewport
    {
        public VirtualViewportVertical(VirtualList list) : base(list)
        {
            list.horizontal = false;
            list.vertical = true;

            list.content.anchorMin = new Vector2(0, 1);
            list.content.anchorMax = Vector2.one;

            viewportSize = list.viewport.rect.height;
        }

        public override void InitContent(int totalItems)
        {
            currentTotalItems = totalItems;
            cellSize = list.cellSize.y;
            contentSize = cellSize * currentTotalItems;

            // 第二参数为设置滚动的长度
            list.content.sizeDelta = new Vector2(list.viewport.sizeDelta.x, contentSize - list.settings.padding);

            OnScrollContent();
        }


        protected override void OnScrollContent()
        {
            var currentPosition = list.content.anchoredPosition.y;
            var bottom = currentPosition + viewportSize;

            // Elastic overscroll can push the offset past either end; clamping both edges keeps
            // the indices in range.
            if (currentPosition < 0)
                currentPosition = 0;

            if (bottom > contentSize)
                bottom = contentSize;

            // Example: offset 250, viewport 400, cell 100 gives start floor(2.5)=2 and end
            // ceil(650/100)=7.
            var newIndexStart = Mathf.FloorToInt(currentPosition / cellSize);
            var newIndexEnd = Mathf.CeilToInt(bottom / cellSize);

            newIndexStart = Mathf.Clamp(newIndexStart, 0, currentTotalItems);
            newIndexEnd = Mathf.Clamp(newIndexEnd, 0, currentTotalItems);

            onChangeIndex?.Invoke(newIndexStart, newIndexEnd);
        }
    }
}
