/*
 * Runs a number-balloon game in which each audio button is tied by name to a balloon, and clicking
 * it reveals that balloon's text with particles and a sound. Start labels each balloon with its
 * own name and wires up the buttons, and OnGameBegin pops the balloons in in random order. The
 * game completes three seconds after every button has been used.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
 using UnityEngine.UI;

 public class FunWithNumbersFunctions : MonoBehaviour {
     [SerializeField] private List<CustomButton> audioButtons;
     [SerializeField] private List<FunWithNumbersBalloon> balloons;
     [SerializeField] private List<Animator> mainMenuKids;
     [SerializeField] private AudioClip revealClip;
     
     private FunWithNumbersBalloon currentBalloon;

     private void Start() {
         foreach (CustomButton btn in audioButtons) {
             btn.btn.onClick.AddListener(()=>OnButtonClicked(btn));
         }

         foreach (FunWithNumbersBalloon balloon in balloons) {
             // A balloon's label is its GameObject name, and its button must carry the same name.
             balloon.txt.text = balloon.name;
             balloon.gameObject.GetComponent<Animator>().Play("EnterPoint");
         }

         foreach (var kid in mainMenuKids) {
             kid.Play("Kid Idle");
         }
     }

     public void OnGameBegin() {
         AudioManager.instance.SetThemeVolume(0.3f, 1f);
         UIUtilities.instance.PauseInteraction(3.0f);
         StartCoroutine(PlayInitialPopUp());
         TutorialManager.instance.RunTutorial(4.0f);
     }
     
     private void OnButtonClicked(CustomButton btn) {
         StartCoroutine(PlayOnButtonClicked(btn));
     }

     IEnumerator PlayOnButtonClicked(CustomButton btn) {
         // Matching is by name, so a button with no balloon of the same name leaves currentBalloon
         // as it was.
         foreach (FunWithNumbersBalloon balloon in balloons) {
             if (balloon.name == btn.name) {
                 currentBalloon = balloon;
             }
         }
         
         // Disabling the button keeps it from being clicked twice, so it is removed from
         // audioButtons only once.
         btn.btn.interactable = false;
         UIUtilities.instance.PauseInteraction(2.5f);
         
         AudioManager.instance.PlayClickSFX();
         
         yield return new WaitForSeconds(2.0f);
         
         currentBalloon.revealPS.Play();
         AudioManager.instance.PlaySFXClip(revealClip);
         
         // The text fades in 0.3 s after the reveal particles; the cast selects DOTween's Graphic
         // fade for the TextMeshPro label.
         yield return new WaitForSeconds(0.3f);
         
         ((Graphic)currentBalloon.txt).DOFade(1, 0.1f);

         yield return new WaitForSeconds(0.2f);
         
         currentBalloon.rainPS.Play();

         audioButtons.Remove(btn);
         
         // Completion starts only after the last button's reveal has played.
         if (audioButtons.Count <= 0) {
             StartCoroutine(OnTaskCompleted());
         }
     }

     IEnumerator OnTaskCompleted() {
         yield return new WaitForSeconds(3.0f);
         UIUtilities.instance.OnGameCompleted();
     }

     IEnumerator PlayInitialPopUp() {
         // Drawing from a copy keeps the balloons list unchanged. The do-while needs at least one
         // balloon, since an empty copy would still be indexed at 0.
         List<FunWithNumbersBalloon> balloonsCopy = new List<FunWithNumbersBalloon>(balloons);

         do {
             int rand = UnityEngine.Random.Range(0, balloonsCopy.Count);
             balloonsCopy[rand].gameObject.GetComponent<Animator>().Play("Hello");
             balloonsCopy.Remove(balloonsCopy[rand]);

            yield return new WaitForSeconds(0.2f);
         } while (balloonsCopy.Count > 0);
         
         
     }
 }
