/*
 * Lets the player draw a line by dragging from a kid's answer card to a pet robot. OnBeginDrag
 * anchors the line at lineStart and stops this object blocking raycasts, so hovered pets can be
 * found. OnDrag moves the line's end with the pointer and reports each hovered PetRobot through
 * dragged. OnEndDrag hands the first unfinished hovered pet to dragEnd, or clears the line when
 * there is none.
 */
namespace ralriro.belterio.pets {
    using System;
    using TMPro;
    using UnityEngine;

    public class KidTable : MonoBehaviour,
        UnityEngine.EventSystems.IBeginDragHandler,
        UnityEngine.EventSystems.IEventSystemHandler,
        UnityEngine.EventSystems.IEndDragHandler,
        UnityEngine.EventSystems.IDragHandler {
        public Action<PetRobot> dragged;
        public Action<KidTable, PetRobot> dragEnd;
        public Camera camera;
        public RectTransform playArea;
        public UnityEngine.UI.Extensions.NonDrawingGraphic selectable;
        public UnityEngine.UI.Extensions.UILineRenderer line;
        public TextMeshProUGUI answer;
        public Transform lineStart;
        public CanvasGroup group;

        RectTransform _transform;

        private void Awake() {
            _transform = GetComponent<RectTransform>();
        }

        public void Setup(string word) {
            answer.text = word;
            SetDraggable(true);
            ClearLine();
        }

        public void ClearLine() {
            line.gameObject.SetActive(false);
        }

        public void SetLine(Vector3 end) {
            line.gameObject.SetActive(true);
            line.Points[1] = end;
        }

        public void SetDraggable(bool value) {
            // Disabling the invisible graphic removes it as a raycast target, so drags on this
            // card stop starting.
            selectable.enabled = value;
        }

        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            // Line points are kept in screen coordinates here, taken straight from the pointer.
            line.Points[1] = eventData.position;
            line.SetAllDirty();
            foreach (var hoveredObject in eventData.hovered) {
                if (hoveredObject.TryGetComponent<PetRobot>(out var pet)) {
                    dragged?.Invoke(pet);
                }
            }
        }

        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            // Raycast blocking is restored before the result is checked, on both the hit and the
            // miss path.
            group.blocksRaycasts = true;
            foreach (var hoveredObject in eventData.hovered) {
                if (hoveredObject.TryGetComponent<PetRobot>(out var pet) && !pet.complete) {
                    dragEnd?.Invoke(this, pet);
                    // This runs after the dragEnd handler returns, so it replaces any end point
                    // that handler set and pins the line to the pet's screen position.
                    line.Points[1] = RectTransformUtility.WorldToScreenPoint(camera, pet.transform.position);
                    return;
                }
            }
            ClearLine();
        }

        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
            line.gameObject.SetActive(true);
            line.Points[0] = RectTransformUtility.WorldToScreenPoint(camera, lineStart.position);
            group.blocksRaycasts = false;
        }
    }
}
