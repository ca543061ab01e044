/*
 * Generic indexed source of list items: count, append one, replace all, and fetch by index.
 */
using UnityEngine;

namespace VirtualScrollView.data
{
    public interface IDataProvider<T> where T : IData
    {
        int totalItems { get; }

        void AddItem(T item);
        void SetItems(T[] items);
        T GetItem(int index);
    }
}
