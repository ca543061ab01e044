/*
 * Plays a hero's Start Position and Enter animation states, and on request shows an excited face
 * instead of the default one for 1.5 seconds while playing the Excited animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

    public class HeroObject : MonoBehaviour {
        [SerializeField] private Image faceDefault;
        [SerializeField] private Image faceExcited;
        
        private Animator anim;

        private void Awake() {
            anim = GetComponent<Animator>();
            // Only the default face shows until PlayHeroExcited runs.
            faceExcited.enabled = false;
        }

        private void Start() {
            if (anim != null) {
                anim.Play("Start Position");
            }
        }

        public void PlayEnterAnim() {
            anim.Play("Enter");
        }

        public void PlayHeroExcited() {
            StartCoroutine(HeroExcitedAnim());
        }

        IEnumerator HeroExcitedAnim() {
            if (anim != null) {
                anim.Play("Excited");
            }

            // The faces swap for the duration of the wait and are then restored.
            faceDefault.enabled = false;
            faceExcited.enabled = true;
            
            yield return new WaitForSeconds(1.5f);
            
            faceDefault.enabled = true;
            faceExcited.enabled = false;
        }
    }
