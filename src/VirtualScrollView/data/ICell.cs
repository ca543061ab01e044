/*
 * A list cell exposes its transform, its current data, SetData to fill it, and an OnClickCell
 * callback that receives the cell and its data.
 */
using UnityEngine;

namespace VirtualScrollView.data
{
    public interface ICell
    {
        Transform transform { get; }

        IData data { get; }

        OnClickCell onClickCell { get; set; }

        void SetData(IData data);
    }

    public delegate void OnClickCell(ICell cell, IData cellData);
}
