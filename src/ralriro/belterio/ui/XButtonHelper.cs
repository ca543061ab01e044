/*
 * Serializable helper that shows one selected item in a panel with a clear button; SetItem
 * switches the sprite, colour and label between the empty and occupied looks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
    [System.Serializable]
    public class XButtonHelper
    {
        [SerializeField] Image panel;
        [SerializeField] Button xButton;
        [SerializeField] TextMeshProUGUI text;

        [Space]
        [SerializeField] Sprite emptySprite, occupiedSprite;
        [Space]
        [SerializeField] Color emptyColor, occupiedColor;

        public void SetItem(GameObject item)
        {
            // Clearing the listeners first stops repeated SetItem calls from stacking handlers;
            // the X clears the hotspot's selection and this display.
            xButton.onClick.RemoveAllListeners();
            xButton.gameObject.SetActive(item);
            if (item) xButton.onClick.AddListener(() =>
            {
                HotspotUI.instance.currentHotspot.SelectItem(null);
                SetItem(null);
            });
            text.text = item ? item.name : "";
            panel.sprite = item ? occupiedSprite : emptySprite;
            panel.color = item ? occupiedColor : emptyColor;
        }
    }
}
