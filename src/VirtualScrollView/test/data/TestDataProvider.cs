/*
 * Array-backed test data source: SetItems stores the array and its length, and GetItem returns
 * entries by index after a bounds check.
 */
using System;
using VirtualScrollView.data;

namespace VirtualScrollView.test.data
{
    public class TestDataProvider : IDataProvider<TestData> 
    {
        private TestData[] _items;

        public int totalItems { get; private set; }

        public void AddItem(TestData item)
        {
        }

        public void SetItems(TestData[] items)
        {
            // Null and empty arrays are rejected, so totalItems is at least 1 after a successful
            // call.
            if (items == null || items.Length == 0)
            {
                throw new Exception("Invalid data or empty data set.");
            }

            this._items = items;
            this.totalItems = this._items.Length;
        }

        public TestData GetItem(int index)
        {
            // Before SetItems, totalItems is 0, so every index throws.
            if (index < 0 || index >= this.totalItems)
            {
                throw new IndexOutOfRangeException("Index out of items range.");
            }

            return this._items[index];
        }
    }
}
