/*
 * Acts as an on-screen joystick on mobile platforms only. Pointer presses toggle dragging, and
 * each frame the knob follows the pointer within maxMagnitude of the move area; its position is
 * then converted to InputVector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileUIController : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    [SerializeField]
    private float maxMagnitude = 80f;

    [SerializeField]
    private RectTransform moveArea;

    [SerializeField]
    private RectTransform knob;

    private bool isDragging = false;

    public (float, float) InputVector { get; private set; }

    public bool shouldBeActive => Application.isMobilePlatform;

    public static MobileUIController instance { get; private set; }

    private void Awake() {
        instance = this;

        if (!shouldBeActive)
            gameObject.SetActive(false);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        isDragging = true;
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        isDragging = false;
    }

    private void Update() {
        if (isDragging) {
            // ClampMagnitude caps the offset's length, so the knob stays inside a circle of radius
            // maxMagnitude.
            knob.transform.localPosition = Vector3.ClampMagnitude(Input.mousePosition - moveArea.position, maxMagnitude);
        } else {
            knob.transform.localPosition = new Vector3(0, 0);
        }

        (float, float) inputVector = (knob.transform.localPosition.x, knob.transform.localPosition.y);
        // Horizontal input is proportional, while vertical input is only its sign. With
        // maxMagnitude 80 and the knob at (40, 10), the result is (0.5, 1).
        inputVector.Item1 /= maxMagnitude;
        if (inputVector.Item2 != 0)
            inputVector.Item2 = Mathf.Sign(inputVector.Item2);
        InputVector = inputVector;
    }
}
