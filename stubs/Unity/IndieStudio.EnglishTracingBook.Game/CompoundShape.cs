// Stand-in for IndieStudio.EnglishTracingBook.Game.CompoundShape: a letter made of strokes traced in order.
using System.Collections.Generic;
using UnityEngine;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class CompoundShape : MonoBehaviour
    {
        public List<Shape> shapes = new List<Shape>();
        public AudioClip audioClip;

        public bool IsCompleted() => shapes.TrueForAll(s => s.completed);
        /// <summary>Index of the first stroke not yet traced; -1 when all are.</summary>
        public int GetCurrentShapeIndex() => shapes.FindIndex(s => !s.completed);
    }
}
