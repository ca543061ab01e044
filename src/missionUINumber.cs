/*
 * Holds a number label and a deactivated color, which defaults to RGB 60, 180, 170.
 */
using TMPro;
using UnityEngine;

public class missionUINumber : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI numberText;
    [SerializeField] private Color deactivatedColor = new Color(60f / 255f, 180f / 255f, 170f / 255f);
}
