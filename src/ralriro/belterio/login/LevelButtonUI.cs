/*
 * Fills one level entry in the menu: the subscription flag picks the preview image, the button
 * sprite and the label "Play" or "Subscribe", and the given action becomes the click handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ralriro.belterio.login
{
    public class LevelButtonUI : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private Image image;
        [SerializeField] private Button button;
        [SerializeField] private TextMeshProUGUI buttonText;

        [Space]
        [SerializeField] private Sprite spriteWhenSubscribed;
        [SerializeField] private Sprite spriteWhenNotSubscribed;

        public void Initialize(LevelMenuUI.ButtonElements buttonInfo, bool isSubscribed, UnityAction onButtonClicked)
        {
            title.text = buttonInfo.Title;

            // Unsubscribed levels use the entry's disabled sprite, so the preview itself shows the
            // locked state.
            image.sprite = isSubscribed ? buttonInfo.subscribedSprite : buttonInfo.disabledSprite;
            buttonText.text = isSubscribed ? "Play" : "Subscribe";
            button.image.sprite = isSubscribed ? spriteWhenSubscribed : spriteWhenNotSubscribed;

            button.onClick.AddListener(onButtonClicked);
        }
    }
}
