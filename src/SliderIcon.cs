/*
 * Shows one of two images to reflect an on or off state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderIcon : MonoBehaviour
{
    [SerializeField] Image on;
    [SerializeField] Image off;

    public void ToggleImage(bool isOn)
    {
        on.enabled = isOn;
        off.enabled = !isOn;
    }
}
