/*
 * The viewport reports first and last indices through onChangeIndex, whose signature matches
 * IVirtualLayoutManager.ShowRange; InitContent takes the item count.
 */
namespace VirtualScrollView.managers.viewport
{
    public interface IVirtualViewport
    {
        ChangeIndex onChangeIndex { get; set; }

        void InitContent(int totalItems);
    }

    public delegate void ChangeIndex(int firstIndex, int lastIndex);
}
