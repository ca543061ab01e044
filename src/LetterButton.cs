/*
 * Letter button that caches its child text and names that text object after the letter it shows;
 * correctButton is one slot shared by every instance.
 */
using TMPro;
using UnityEngine;

public class LetterButton : CustomButton {
        public TextMeshProUGUI txt { get; set; }

        public static LetterButton correctButton;

        public override void Awake() {
            base.Awake();
            txt = GetComponentInChildren<TextMeshProUGUI>();
            txt.name = txt.text;
        }
}
