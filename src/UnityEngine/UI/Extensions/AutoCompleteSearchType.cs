using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Enum used to dictate the search type for the autocomplete
    /// Array Sort - fast search which only search for terms that start with the search term
    /// Linq - slower, but searches for contains
    /// </summary>
    public enum AutoCompleteSearchType { ArraySort, Linq}
}
