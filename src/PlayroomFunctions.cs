/*
 * Runs a drag-and-drop matching round. At load, the item and target transforms are shuffled into
 * slot positions, and item buttons start disabled. An outside call to OnGameBegin pops the items
 * in one by one and then enables them. A release over a target whose name contains the item's name
 * counts as correct: the item is hidden and removed from DragableObjects, and emptying that list
 * completes the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The very high execution order makes Awake and Start run after components with lower order values
/// in the scene.
/// </summary>
[DefaultExecutionOrder(1000000)]
public class PlayroomFunctions : MonoBehaviour
{
    [SerializeField] private Animator boyAnim;
    [SerializeField] private GameObject particles;

    [SerializeField] private ParticleSystem correctParticles;
    [SerializeField] private List<DragObject> DragableObjects;
    [SerializeField] private List<DropObject> DropObjects; 

    [SerializeField] private List<Transform> dragPositions;
    [SerializeField] private List<Transform> dropPositions;

    void Awake() {
        // Shuffling in Awake fixes the layout before Start and before any pop animation runs.
        UIExtensions.ShufflePositions( DragableObjects.Select(drag => drag.transform).ToList(), dragPositions);
        UIExtensions.ShufflePositions( DropObjects.Select(drop => drop.transform).ToList(), dropPositions);
    }

    void Start() {

        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = false;
            drag.dragged += OnDragged;
            drag.dragEnd += OnDragEnd;
        }
    }

     public void OnGameBegin()
    {
        particles.SetActive(true);
        AudioManager.instance.SetThemeVolume(0.35f, 1);
        StartCoroutine(DoInitialPop());
        TutorialManager.instance.RunTutorial(1);
    }

    void OnDragged(DragObject drag , DropObject drop) {

    }

    void OnDragEnd(DragObject drag, DropObject drop) {


        if (drop != null) {
          
            // Matching is a substring test on names: a target named "Ball Slot" accepts an item
            // named "Ball", so item names must not appear inside the names of targets they do not
            // belong to.
            if( (drop.name).Contains(drag.name)  ) {
                UIUtilities.instance.SpawnParticles(correctParticles, drop.transform.position);
                AudioManager.instance.PlayCorrectSFX();
                // The target's own clip plays on a correct drop only while its button is still
                // interactable, and this block turns that off a few lines below.
                if(drop.btn.interactable)
                {
                    AudioManager.instance.PlaySFXClip(drop.audioClip);
                }
                boyAnim.Play("Excited");
                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                // The list serves both as the remaining-items count checked below and as the set
                // DoInitialPop animates.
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
            UIUtilities.instance.OnGameCompleted();
        }
    }

    /// <summary>
    /// With four items, buttons are enabled 0.5 + 4 × 0.1 + 0.5 = 1.4 seconds after the coroutine
    /// starts.
    /// </summary>
    IEnumerator DoInitialPop() {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < DragableObjects.Count; i++)
        {
            DragableObjects[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = true;
        }
    }
}
