using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Default box selectable. Can be used as a base for any other box selectable implementation
    /// </summary>
    public interface IBoxSelectable
    {
        /// <summary>
        /// selected and preSelected are separate flags, so an item can hold either or both.
        /// </summary>
        bool selected { get; set; }
        bool preSelected { get; set; }

        Transform transform { get; }
    }
}
