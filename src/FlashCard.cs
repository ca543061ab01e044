/*
 * Flash card button that swaps its content image between the front and back sprites, and on flip
 * disables itself and fires the CardFlip animator trigger, whose hash is computed once.
 */
using UnityEngine;
using UnityEngine.UI;

    public class FlashCard : CustomButton {
        public Image cardContent;
        public Sprite CardFront;
        public Sprite CardBack;

        private static readonly int CardFlip = Animator.StringToHash("CardFlip");

        public void ChangeCardSprite() {
            cardContent.sprite = cardContent.sprite == CardFront ? CardBack : CardFront;
        }

        public void FlipCard() {
            btn.interactable = false;
            anim.SetTrigger(CardFlip);
        }
    }
