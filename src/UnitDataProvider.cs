/*
 * Keeps exercise entries in an in-memory list and serves them by index through IDataProvider.
 */
using System;
using System.Collections.Generic;
using ralriro.belterio.generic;
using VirtualScrollView.data;

public class UnitDataProvider : IDataProvider<ExerciseData>
{
    private List<ExerciseData> _items;
    public int totalItems => _items.Count;
    public UnitDataProvider()
    {
        _items = new List<ExerciseData>();
    }
    public void AddItem(ExerciseData item)
    {
        _items.Add(item);
    }
    public void SetItems(ExerciseData[] items)
    {
        // Null or empty input throws before clearing, so the current items stay unchanged on
        // failure.
        if (items == null || items.Length == 0)
        {
            throw new Exception("Invalid data or empty data set.");
        }

        _items.Clear();
        _items.AddRange(items);
    }
    public ExerciseData GetItem(int index)
    {
        // Valid indexes run from 0 to totalItems minus one; with 3 items, index 3 throws.
        if (index < 0 || index >= totalItems)
        {
            throw new IndexOutOfRangeException("Index out of items range.");
        }
        return _items[index];
    }
}
