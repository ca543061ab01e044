using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>
    /// A simple enum to describe swipe directions
    /// </summary>
    public enum MMPossibleSwipeDirections { Up, Down, Left, Right }
}
