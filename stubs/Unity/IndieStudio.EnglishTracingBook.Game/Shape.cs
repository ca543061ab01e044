// Stand-in for IndieStudio.EnglishTracingBook.Game.Shape: one stroke to trace, its path being its child transforms in order; the player's drag along the whole path raises `traced`, and `completed` is set by the game.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace IndieStudio.EnglishTracingBook.Game
{
    public class Shape : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public bool completed;
        public Transform content;
        public Animator animator;
        public AudioClip clip;
        /// <summary>How far the pointer may be from the path, in pointer units (the stroke is on an overlay canvas: screen = world).</summary>
        [SerializeField] private float tolerance = 30f;

        /// <summary>Raised once for a drag that begins near the first point of the path and passes near each point in order to the last.</summary>
        public event Action traced;

        /// <summary>The last point of the path this drag has passed; -1 when no drag follows the path.</summary>
        private int reached = -1;

        public void OnBeginDrag(PointerEventData eventData) => reached = Gap(eventData.position, 0, 0) <= tolerance ? 0 : -1;

        /// <summary>The pointer passes the next point, or stays on the way to it; anywhere else the drag has left the path.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (reached < 0) return;
            int next = Math.Min(reached + 1, transform.childCount - 1);
            if (Gap(eventData.position, next, next) <= tolerance) reached = next;
            else if (Gap(eventData.position, reached, next) > tolerance) reached = -1;
            if (reached == transform.childCount - 1)
            {
                reached = -1;
                traced?.Invoke();
            }
        }

        public void OnEndDrag(PointerEventData eventData) => reached = -1;

        /// <summary>The distance from the pointer to the segment between two points of the path.</summary>
        private float Gap(Vector2 pointer, int from, int to)
        {
            Vector2 a = transform.GetChild(from).position, ab = (Vector2)transform.GetChild(to).position - a;
            float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(pointer - a, ab) / ab.sqrMagnitude);
            return (pointer - (a + ab * t)).magnitude;
        }
    }
}
