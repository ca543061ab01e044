using UnityEngine;

namespace ralriro.belterio.multi2
{
    /// <summary>
    /// Serializable, so Unity shows and saves icon-name pairs in the inspector.
    /// </summary>
    [System.Serializable]
    /// <summary>
    /// Icon + Text combo for puzzles.
    /// </summary>
    public struct IconName
    {
        public Sprite icon;
        public string name;
    }
}
