namespace VirtualScrollView.data
{
    /// <summary>
    /// Marks the item a cell shows; providers hand items to ICell.SetData.
    /// </summary>
    public interface IData { }
}
