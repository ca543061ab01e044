using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One numbered assignment badge of a TrophiesSlotUI row: the icon when achieved, the empty frame
/// otherwise.
/// </summary>
public class BadgeUI : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Image empty;
    [SerializeField] private TextMeshProUGUI numberText;

    /// <summary>
    /// Shows the 1-based badge number.
    /// </summary>
    public void Initialize(int number) => numberText.text = number.ToString();

    public void AssignSprite(Sprite sprite) => icon.sprite = sprite;

    public void SetState(bool achieved)
    {
        icon.gameObject.SetActive(achieved);
        empty.gameObject.SetActive(!achieved);
    }
}
