// Stand-in for IndieStudio.EnglishTracingBook.Game.Shape: one stroke to trace; tracing is plain state, `completed` is set by the game when the stroke is traced.
using UnityEngine;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class Shape : MonoBehaviour
    {
        public bool completed;
        public Transform content;
        public Animator animator;
        public AudioClip clip;
    }
}
