/*
 * Items store their owning list and their index in it, and lists remove by index or by item.
 */
namespace MeshCombineStudio
{
    public interface IFastIndex
    {
        IFastIndexList List { get; set; }

        int ListIndex { get; set; }
    }

    public interface IFastIndexList
    {
        bool RemoveAt(int index);
        bool Remove(IFastIndex item);
    }
}
