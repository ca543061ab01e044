/*
 * Runs a two-stage matching round in which each task has a left question and a right question, and
 * the player picks the balloon whose sprite name equals the expected answer. Start hooks up every
 * answer button and shows only the first task. OnGameBegin then calls SetTask, whose
 * PlayEntrySequence coroutine slides the task, fades and shadows the people, pops up the question
 * and wakes the balloons. A correct click runs OnTaskCompleted, which clears the balloons and then
 * plays the other half, moves to the next task or ends the game. Both coroutines share
 * isSecondPartTurn, which flips at the end of each entry sequence, so during completion it already
 * names the half that comes next.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
 using UnityEngine.Events;
 using UnityEngine.UI;

 public class FamilyPartyFunctions : MonoBehaviour {
     [SerializeField] private Animator questionPanel;
     [SerializeField] private Image questionTextImage;
     /// <summary>
     /// Tasks are played from the front, and a finished task is removed, so tasks[0] is the next
     /// task to load and a count of one means the last task.
     /// </summary>
     [SerializeField] private List<FamilyPartyTask> tasks;
     [SerializeField] private List<CustomButton> allTaskButtons;
     [SerializeField] private ParticleSystem correctAnsswerPS;
     [SerializeField] private Rainbow rainbow;
     
     
     private FamilyPartyTask activeTask;
     /// <summary>
     /// Compared with the clicked button's name, which PlayEntrySequence sets to the button's
     /// sprite name.
     /// </summary>
     private string activeAnswer;
     private List<CustomButton> activeBalloons;
     /// <summary>
     /// False while the left half is pending. It flips at the end of PlayEntrySequence, not when
     /// the answer is found.
     /// </summary>
     private bool isSecondPartTurn;

     private void Start() {
         foreach (CustomButton btn in allTaskButtons) {
             // The foreach variable is captured once per iteration, so each listener passes its
             // own button.
             btn.btn.onClick.AddListener(()=>OnButtonClicked(btn));
         }
         
         foreach (FamilyPartyTask task in tasks) {
             task.gameObject.SetActive(false);
         }
         
         activeTask = tasks[0];
         activeTask.gameObject.SetActive(true);
         
     }

     public void OnGameBegin() {
         AudioManager.instance.SetThemeVolume(0.4f, 1f);
         SetTask();
         UIUtilities.instance.PauseInteraction(5.5f);
     }

     public void OnButtonClicked(CustomButton btn) {
         if (btn.name == activeAnswer) {
             // Blocks input through the completion waits and the following entry sequence, which
             // together run for several seconds.
             UIUtilities.instance.PauseInteraction(11.5f);
             UIUtilities.instance.SpawnParticles(correctAnsswerPS, btn.transform.position);
             btn.PlayCorrectAnswerAnim();
             AudioManager.instance.PlayCorrectSFX();
             StartCoroutine(OnTaskCompleted());
         }
         else {
             // A wrong pick only plays an animation and a sound; the task and the answer stay the
             // same.
             btn.PlayWrongAnswerAnim();
             AudioManager.instance.PlayWrongSFX();
         }
     }

     void SetTask() {
         // Only the left half reloads tasks[0]; the right half reuses activeTask as it already
         // stands.
         if (!isSecondPartTurn) {
             activeTask = tasks[0];
             activeTask.gameObject.SetActive(true);
             StartCoroutine(PlayEntrySequence());
         }
         else {
             StartCoroutine(PlayEntrySequence());
         }
     }

     IEnumerator PlayEntrySequence() {
         var balloons = isSecondPartTurn ? activeTask.rightButtons : activeTask.leftButtons;
         // The person faded in is the opposite side's faded image: the right one for the left
         // half, the left one for the right half.
         var personToFade = isSecondPartTurn ? activeTask.leftPersonFaded : activeTask.rightPersonFaded;
         var personToShow = isSecondPartTurn ? activeTask.rightPersonImage : activeTask.leftPersonImage;
         var questionSprite = isSecondPartTurn ? activeTask.rightQuestion : activeTask.leftQuestion;
             var questionClip = isSecondPartTurn ? activeTask.rightClip : activeTask.leftClip;
         var answer = isSecondPartTurn ? activeTask.rightAnswer : activeTask.leftAnswer;
         // The left half slides the task to x = 1.1 and the right half to x = -1.1.
         var _posX = isSecondPartTurn ? -1.1f : 1.1f;
         
         activeBalloons = new List<CustomButton>(balloons);
         activeAnswer = answer;

         questionTextImage.AssignSpriteToImage(questionSprite);

         foreach (var btn in activeBalloons) {
             // Button names become sprite names so that OnButtonClicked can compare them with the
             // answer string.
             btn.name = btn.img.sprite.name;
         }
         
         yield return new WaitForSeconds(1.0f);
         
         activeTask.transform.DOMoveX(_posX, 0.8f);
         personToFade.DOFade(1, 1);
         
         if (isSecondPartTurn) {
             yield return new WaitForSeconds(1f);
             activeTask.rightPersonFaded.DOFade(0, 1);
         }
             
         
         
         
         // Moves the shadow offset from (0, -1) toward (20, -1) over about one second of frame
         // time. In the right half the left person's shadow runs the other way: at t = 0.25 the
         // right shadow's x is 5 and the left shadow's x is 15.
         float t = 0f;
         Vector2 a = new Vector2(0, -1f);
         Vector2 b = new Vector2(20, -1f);
         
         while (t < 1f) {
             
             personToShow.GetComponent<Shadow>().effectDistance = Vector2.Lerp(a,b,t);
             if (isSecondPartTurn) {
                 activeTask.leftPersonImage.GetComponent<Shadow>().effectDistance = Vector2.Lerp(a,b,1-t);
             }
             
             t += Time.deltaTime;
             yield return null;
         }
         
         questionPanel.Play("Pop");
         yield return new WaitForSeconds(0.5f);
         AudioManager.instance.PlaySFXClip(questionClip);
            
         yield return new WaitForSeconds(0.5f);
         foreach (var balloon in activeBalloons) {
             balloon.anim.Play("Hello");
         }
         
         yield return new WaitForSeconds(2.0f);
         
         foreach (var balloon in activeBalloons) {
             balloon.GetComponentInChildren<ParticleSystem>().Play();
         }
         
         // Because the flag flips here, OnTaskCompleted, started later by a correct click, sees
         // the value for the half that comes next.
         isSecondPartTurn = !isSecondPartTurn;
     }

     IEnumerator OnTaskCompleted() {
         foreach (var btn in activeBalloons) {
             btn.GetComponentInChildren<ParticleSystem>().Stop();
         }
         
         yield return new WaitForSeconds(1f);
         
         foreach (var btn in activeBalloons) {
             btn.anim.SetTrigger("TransitToGoodbye");
         }
         
         yield return new WaitForSeconds(1f);

         questionPanel.gameObject.GetComponent<Animator>().Play("Pop Out");
         
         rainbow.SpawnRainbow(3f);
         
         yield return new WaitForSeconds(3f);
         
        // A false flag means the right half just finished: with one task left the game ends, and
        // with more the finished task is removed so that SetTask loads the new tasks[0]. A true
        // flag means only the left half is done, so SetTask plays the right half of the same task.
        if (!isSecondPartTurn && tasks.Count == 1 ) {
            UIUtilities.instance.OnGameCompleted();
        }
        else if (!isSecondPartTurn && tasks.Count > 1) {
            yield return new WaitForSeconds(1f);
            activeTask.gameObject.SetActive(false);
            tasks.Remove(activeTask);
            SetTask();
        }
        else {
            SetTask();
        }
    }
 }

 /// <summary>
 /// Holds the data for one task: paired left and right question sprites, person images, voice
 /// clips, balloon buttons and answer names, which PlayEntrySequence picks according to the current
 /// half.
 /// </summary>
 public class FamilyPartyTask : MonoBehaviour {
     public Sprite leftQuestion;
     public Sprite rightQuestion;
     
     public Image leftPersonFaded;
     public Image rightPersonFaded;
     
     public Image leftPersonImage;
     public Image rightPersonImage;
     
     public AudioClip leftClip;
     public AudioClip rightClip;
     
     public List<CustomButton> leftButtons;
     public List<CustomButton> rightButtons;
     
     public string leftAnswer;
     public string rightAnswer;
 }
