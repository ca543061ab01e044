/*
 * Serializable list settings holding the scroll direction, a cell prefab and padding, plus the
 * Vertical or Horizontal direction enum.
 */
using System;
using UnityEngine;

namespace VirtualScrollView.data
{
    [Serializable]
    public struct VirtualListSettings
    {
        public ListDirection direction;
        public GameObject cellPrefab;
        public float padding;
    }

    public enum ListDirection
    {
        Vertical, Horizontal
    }
}
