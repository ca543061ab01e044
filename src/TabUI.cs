/*
 * A base class for toggle-driven tabs. On Start it listens to the Toggle on the same object, swaps
 * the background and icon sprites between their active and inactive sets, and passes the new state
 * to the subclass's OnToggle.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TabUI : MonoBehaviour
{
    [SerializeField]
    private Image tabBackground;
    [SerializeField]
    private Image iconCircle;

    [SerializeField][Header("Sprite References (per state)")]
    private Sprite activeBackground;
    [SerializeField]
    private Sprite activeForeground;

    [SerializeField][Space]
    private Sprite inactiveBackground;
    [SerializeField]
    private Sprite inactiveForeground;

    protected Toggle toggle;

    private void Start()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggleInternal);
        // The listener fires only on changes, so a toggle that is already on is applied by hand. A
        // toggle that starts off keeps the sprites set in the scene.
        if (toggle.isOn) OnToggleInternal(true); // for when scene starts with toggle on
    }

    private void OnToggleInternal(bool toggledOn)
    {
        tabBackground.sprite = toggledOn ? activeBackground : inactiveBackground;
        iconCircle.sprite = toggledOn ? activeForeground : inactiveForeground;
        OnToggle(toggledOn);
    }

    protected abstract void OnToggle(bool isOn);
}
