/*
 * A pet robot that serves as an answer target. Setup shows a prompt, stores the text it is matched
 * against and resets it to unanswered. AnimateOver shakes it on hover, and AnimateFill marks it
 * complete and plays its Action animation.
 */
namespace ralriro.belterio.pets {
    using DG.Tweening;
    using TMPro;
    using UnityEngine;

    public class PetRobot : MonoBehaviour {
        public GameObject particles;
        public TextMeshProUGUI prompt;
        public RectTransform targetRect;
        public bool complete; //ANSWERED
        public string answer; //ORIGINAL VALUE
        public Animator animator;
        bool _animating;
        public void Setup(string word, string answer) {
            prompt.text = word;
            this.answer = answer;
            complete = false;
            particles.gameObject.SetActive(false);
        }

        public void AnimateOver() {
            // _animating ignores repeat hover calls while a shake runs. Afterwards the particles
            // stay on only if the pet was completed in the meantime.
            if (!_animating) {
                _animating = true;
                particles.gameObject.SetActive(true);
                targetRect.DOShakeScale(.5f, 1.5f, 10, 90, true).OnComplete(() => {
                    particles.gameObject.SetActive(complete);
                    _animating = false;
                });
            }
        }

        public void AnimateFill() {
            complete = true;
            animator.Play("Action");
            particles.gameObject.SetActive(true);
        }
    }
}
