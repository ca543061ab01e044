/*
 * A letter bubble the player taps as an answer. SetText shows it with its letter and makes it
 * tappable. A tap reports the bubble through onSelected and then disables further taps. Burst
 * hides the bubble and briefly plays the win or fail particles, while Hide only removes the
 * bubble.
 */
namespace ralriro.belterio.multi2 {
    using System;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class Multi2Bubble : MonoBehaviour {
        public Action<Multi2Bubble> onSelected;
        public GameObject bubbleContainer;
        public TextMeshProUGUI letters;
        public Button selectBubble;
        public ParticleSystem failBubbles;
        public ParticleSystem winBubbles;
        public RectTransform rectTransform;

        string _text;
        public string answer { get { return _text; } }

        private void Start() {
            failBubbles.gameObject.SetActive(false);
            winBubbles.gameObject.SetActive(false);
            selectBubble.onClick.AddListener(OnSelect);
        }

        void OnSelect() {
            onSelected?.Invoke(this);
            Selectable(false);
        }

        public void SetText(string text) {
            _text = text;
            letters.text = _text;
            bubbleContainer.gameObject.SetActive(true);
            Selectable(true);
        }

        public void Burst(bool win) {
            bubbleContainer.gameObject.SetActive(false);
            var subBubbles = win ? winBubbles : failBubbles;
            subBubbles.gameObject.SetActive(true);
            // The particle object is switched off again after half a second by a DOTween delayed
            // call.
            DOVirtual.DelayedCall(.5f, () => {
                subBubbles.gameObject.SetActive(false);
            });
            Selectable(false);
        }

        public void Hide() {
            bubbleContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Tapping is toggled by activating or deactivating the button's whole object, not its
        /// interactable flag.
        /// </summary>
        public void Selectable(bool value) {
            selectBubble.gameObject.SetActive(value);
        }
    }
}
