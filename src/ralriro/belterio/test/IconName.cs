using UnityEngine;

namespace ralriro.belterio.test
{
    /// <summary>
    /// Same fields as multi2.IconName, but a separate type in another namespace.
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
