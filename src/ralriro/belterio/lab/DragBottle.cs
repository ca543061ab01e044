/*
 * Lets the player drag an answer bottle across a play area and reports drop targets to listeners.
 * OnBeginDrag shows particles and turns off the CanvasGroup's raycast blocking so the objects
 * underneath register as hovered. OnDrag follows the pointer and calls dragged for every
 * DropBottle hovered. OnEndDrag reports the chosen target through dragEnd, then snaps the bottle
 * back to its Awake position.
 */
namespace ralriro.belterio.lab {
    using System;
    using UnityEngine;

    public class DragBottle : MonoBehaviour,
        UnityEngine.EventSystems.IBeginDragHandler,
        UnityEngine.EventSystems.IEventSystemHandler,
        UnityEngine.EventSystems.IDragHandler,
        UnityEngine.EventSystems.IEndDragHandler {
        public Action<DropBottle> dragged;
        public Action<DragBottle, DropBottle> dragEnd;
        public Camera camera;
        public RectTransform playArea;
        public CanvasGroup group;
        public TMPro.TextMeshProUGUI answer;
        public GameObject particles;

        RectTransform _transform;

        /// <summary>
        /// World position captured once in Awake. Every drag end returns the bottle here.
        /// </summary>
        Vector3 _start;
        private void Awake() {
            _start = transform.position;
            _transform = GetComponent<RectTransform>();
        }

        public void Setup(string word) {
            answer.text = word;
            SetDraggable(true);
            particles.SetActive(false);
        }

        public void SetDraggable(bool value) {
            gameObject.SetActive(value);
        }

        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            Vector3 mpos;
            // The bottle moves only when the pointer maps onto the playArea rectangle; otherwise
            // it keeps its last position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(playArea, eventData.position, camera, out mpos)) {
                _transform.position = mpos;
            }
            foreach (var hoveredObject in eventData.hovered) {
                if (hoveredObject.TryGetComponent<DropBottle>(out var bottle)) {
                    dragged?.Invoke(bottle);
                }
            }
        }

        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            DropBottle target = null;
            foreach (var hoveredObject in eventData.hovered) {
                // If several unfinished bottles are hovered, the last one in hovered order wins.
                // Null is passed when none qualifies.
                if (hoveredObject.TryGetComponent<DropBottle>(out var bottle) && !bottle.complete) {
                    target = bottle;
                }
            }
            dragEnd?.Invoke(this, target);
            particles.SetActive(false);
            transform.position = _start;
            group.blocksRaycasts = true;
        }

        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            particles.SetActive(true);
            group.blocksRaycasts = false;
        }
    }
}
