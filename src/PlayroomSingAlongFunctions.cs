/*
 * Plays a counting song with highlighted numbers, then runs the same drag-and-drop matching as the
 * playroom round. OnGameBegin mutes the theme and starts SongSequenceAnim. That coroutine blocks
 * interaction, plays the chant, highlights six number animators twice in time with it, and then
 * chains into DoInitialPop. Item and target buttons are enabled only after the pop. Completing all
 * matches restores the theme volume and ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Random = UnityEngine.Random;
using DG.Tweening;

[DefaultExecutionOrder(1000000)]

public class PlayroomSingAlongFunctions : MonoBehaviour
{
    [SerializeField] private Animator boyAnim;

    [SerializeField] private ParticleSystem correctParticles;
    [SerializeField] private ParticleSystem glowPS;
    [SerializeField] private GameObject dragPanel;
    [SerializeField] private AudioClip numbersChant;
    [SerializeField] private List<Transform> dragPositions;
    [SerializeField] private List<DragObject> DragableObjects;
    [SerializeField] private List<DropObject> DropObjects;
    /// <summary>
    /// SongSequenceAnim indexes these from 0 to 5, so at least six animators are needed.
    /// </summary>
    [SerializeField] private List<Animator> numberAnims;

    void Awake() {
        UIExtensions.ShufflePositions( DragableObjects.Select(drag => drag.transform).ToList(), dragPositions);
    }

    void Start() {

        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = false;
            drag.dragged += OnDragged;
            drag.dragEnd += OnDragEnd;
        }

        foreach (var drop in DropObjects)
        {
            // Targets are locked as well, so nothing reacts during the song; DoInitialPop unlocks
            // them.
            drop.btn.interactable = false;
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0, 1);
        StartCoroutine(SongSequenceAnim());
    }

    void OnDragged(DragObject drag , DropObject drop) {

    }

    void OnDragEnd(DragObject drag, DropObject drop) {


        if (drop != null) {
          
            // The target's name must contain the item's name, the same substring rule as the
            // playroom round.
            if( (drop.name).Contains(drag.name)  ) {
                UIUtilities.instance.SpawnParticles(correctParticles, drop.transform.position);
                AudioManager.instance.PlayCorrectSFX();
                // The button is disabled just below, so the target's clip plays only on the first
                // correct drop onto it.
                if(drop.btn.interactable)
                {
                    AudioManager.instance.PlaySFXClip(drop.audioClip);
                }
                boyAnim.Play("Excited");
                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                DragableObjects.Remove(drag);
            }
            else {
                AudioManager.instance.PlayWrongSFX();
                AudioManager.instance.PlaySFXClip(drop.audioClip);
            }
        }

        if (DragableObjects.Count <= 0) {
            foreach (var dragObject in DragableObjects)
            {
                dragObject.btn.interactable = false;
            }
            // The theme, silenced at the start, fades back to 0.7 over 5 once every item is
            // placed.
            AudioManager.instance.SetThemeVolume(0.7f, 5);
            UIUtilities.instance.OnGameCompleted();
        }
    }

    /// <summary>
    /// Each pass of the loop waits 3 + 1 + 1 + 0.8 + 1 + 1 + 1 + 1 + 0.9 + 1 = 11.7 seconds. The
    /// song part therefore takes 1 + 1 + 2 × 11.7 + 2 = 27.4 seconds before DoInitialPop starts.
    /// </summary>
    IEnumerator SongSequenceAnim() {

        // Interaction stays paused for 31 while the song and the pop sequence run.
        UIUtilities.instance.PauseInteraction(31);
        yield return new WaitForSeconds(1);
        AudioManager.instance.PlaySFXClip(numbersChant);
        yield return new WaitForSeconds(1);
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(3);
            HighlightNumber(0);
            yield return new WaitForSeconds(1);
            // Each number is set back to "Normal" before or as the next one is highlighted, so at
            // most one number shows highlighted at a time.
            numberAnims[0].Play("Normal");
            HighlightNumber(1);
            yield return new WaitForSeconds(1);
            numberAnims[1].Play("Normal");
            yield return new WaitForSeconds(0.8f);
            HighlightNumber(2);
            yield return new WaitForSeconds(1);
            numberAnims[2].Play("Normal");
            yield return new WaitForSeconds(1);
            HighlightNumber(3);
            yield return new WaitForSeconds(1);
            numberAnims[3].Play("Normal");
            yield return new WaitForSeconds(1);
            HighlightNumber(4);
            yield return new WaitForSeconds(0.9f);
            // Number 4 returns to normal and number 5 lights up in the same frame, with no wait
            // between them.
            numberAnims[4].Play("Normal");
            HighlightNumber(5);
            yield return new WaitForSeconds(1);
            numberAnims[5].Play("Normal");
        }
        yield return new WaitForSeconds(2);

        StartCoroutine(DoInitialPop());
    }


    IEnumerator DoInitialPop() {
        yield return new WaitForSeconds(0.5f);
        // The drag panel's own Animator pops first; the items follow one second later at
        // 0.2-second intervals.
        dragPanel.GetComponent<Animator>().Play("Pop");
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < DragableObjects.Count; i++)
        {
            DragableObjects[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = true;
        }
        // Targets are enabled together with the items, half a second after the last item's pop.
        foreach (var drop in DropObjects)
        {
            drop.btn.interactable = true;
        }
    }

    /// <summary>
    /// Spawns the glow particles at the number's position and plays its "Highlighted" state; the
    /// index must be valid for numberAnims.
    /// </summary>
    void HighlightNumber(int numberIndex) {
        UIUtilities.instance.SpawnParticles(glowPS, numberAnims[numberIndex].transform.position);
        numberAnims[numberIndex].Play("Highlighted");
    }


}
