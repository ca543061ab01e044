// Stand-in for IndieStudio.EnglishTracingBook.Game.Pencil: a pencil to pick, with its colour as a gradient.
using UnityEngine;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class Pencil : MonoBehaviour
    {
        public Gradient color;
    }
}
