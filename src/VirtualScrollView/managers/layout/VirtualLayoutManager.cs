/*
 * Layout contract: InitCells takes a cell count, ShowRange takes first and last indices, and
 * SetCellData callbacks fill a cell for an item index.
 */
using VirtualScrollView.data;

namespace VirtualScrollView.managers.layout
{
    public interface IVirtualLayoutManager
    {
        SetCellData onSetCellData { get; set; }

        OnClickCell onClickCell { get; set; }

        void InitCells(int totalCells);

        void ShowRange(int firstIndex, int lastIndex);
    }

    public delegate void SetCellData(ICell cell, int index);

}
