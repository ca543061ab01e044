using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VirtualScrollView.data;

namespace VirtualScrollView.managers.layout
{
    /// <summary>
    /// Stacks cells of the list's prefab downward from the top of the content, one per item in view.
    /// Cells leaving the view go back to a pool and are reused; new ones are made only when the pool
    /// is empty.
    /// </summary>
    public class VirtualLayoutManagerVertical : IVirtualLayoutManager
    {
        private readonly VirtualList list;
        private readonly Dictionary<int, ICell> shownCells = new Dictionary<int, ICell>();
        private readonly Stack<ICell> pool = new Stack<ICell>();

        public SetCellData onSetCellData { get; set; }

        public OnClickCell onClickCell { get; set; }

        public VirtualLayoutManagerVertical(VirtualList list)
        {
            this.list = list;
        }

        /// <summary>
        /// The items changed, so every shown cell is released and the next ShowRange fills them
        /// anew; cells are made on demand, so the count itself is not needed.
        /// </summary>
        public void InitCells(int totalCells)
        {
            foreach (var index in shownCells.Keys.ToList()) Release(index);
        }

        /// <summary>
        /// lastIndex is exclusive.
        /// </summary>
        public void ShowRange(int firstIndex, int lastIndex)
        {
            foreach (var index in shownCells.Keys.Where(i => i < firstIndex || i >= lastIndex).ToList()) Release(index);

            for (int i = firstIndex; i < lastIndex; i++)
            {
                if (shownCells.ContainsKey(i)) continue;

                var cell = pool.Count > 0 ? pool.Pop() : CreateCell();
                var rt = (RectTransform)cell.transform;
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -i * list.cellSize.y);
                cell.transform.gameObject.SetActive(true);
                shownCells[i] = cell;
                onSetCellData?.Invoke(cell, i);
            }
        }

        private void Release(int index)
        {
            var cell = shownCells[index];
            shownCells.Remove(index);
            cell.transform.gameObject.SetActive(false);
            pool.Push(cell);
        }

        /// <summary>
        /// Anchors the cell to the top of the content, keeping the prefab's horizontal layout.
        /// </summary>
        private ICell CreateCell()
        {
            var cell = Object.Instantiate(list.settings.cellPrefab, list.content).GetComponent<ICell>();
            var rt = (RectTransform)cell.transform;
            rt.anchorMin = new Vector2(rt.anchorMin.x, 1);
            rt.anchorMax = new Vector2(rt.anchorMax.x, 1);
            rt.pivot = new Vector2(rt.pivot.x, 1);
            cell.onClickCell = (c, data) => onClickCell?.Invoke(c, data);
            return cell;
        }
    }
}
