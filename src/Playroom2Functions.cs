/*
 * Runs a drag-and-match round in which each draggable must be dropped on a target whose name
 * contains the draggable's name. Awake scatters the draggables over dragPositions, Start locks
 * them and subscribes to their drag events, and OnGameBegin pops them in and unlocks them.
 * OnDragEnd removes each matched draggable. When none remain, it either invokes startSecondPart or
 * ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The high execution order makes this script's Awake and Start run after those of default-order
/// scripts.
/// </summary>
[DefaultExecutionOrder(1000000)]
public class Playroom2Functions : MonoBehaviour
{
    [SerializeField]
    ParticleSystem correctParticles = null;

    [SerializeField]
    List<DragObject> DragableObjects = null;

    [SerializeField]
    private List<DropObject> DropObjects = null;
    [SerializeField]
    private List<Transform> dragPositions = null;

    [Space]
    [SerializeField]
    private bool hasSecondPart = false;

    /// <summary>
    /// Invoked instead of OnGameCompleted when hasSecondPart is set.
    /// </summary>
    public UnityEvent startSecondPart = new UnityEvent();

    private void Awake()
    {
        // ToList builds a new list of transforms, so DragableObjects keeps its own order.
        DragableObjects.Select(drag => drag.transform).ToList().ShufflePositions(dragPositions);
    }

    private void Start()
    {
        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = false;
            drag.dragged += OnDragged;
            drag.dragEnd += OnDragEnd;
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.35f, 1f);

        StartCoroutine(DoInitialPop());

        TutorialManager.instance.RunTutorial(1f, false);

        foreach (var drop in DropObjects)
        {
            if (drop.star != null)
                drop.star.GetComponentInChildren<ParticleSystem>().Play();
        }
    }

    private void OnDragged(DragObject drag, DropObject drop)
    {
    }

    private void OnDragEnd(DragObject drag, DropObject drop)
    {
        if (drop != null)
        {
            // Matching is by name containment: a drag named "Cup" fits a drop named "CupSlot".
            if (drop.name.Contains(drag.name))
            {
                UIUtilities.instance.SpawnParticles(correctParticles, drop.transform.position);
                AudioManager.instance.PlayCorrectSFX();

                // The drop's clip plays only while its button is still interactable, and the
                // button is locked just below.
                if (drop.btn.interactable)
                    AudioManager.instance.PlaySFXClip(drop.audioClip);

                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                if (drop.star != null)
                    drop.star.SetActive(false);
                // Removing the drag is what drives the completion check below. A null drop still
                // runs that check but changes nothing.
                DragableObjects.Remove(drag);
            }
            else
            {
                AudioManager.instance.PlayWrongSFX();
                AudioManager.instance.PlaySFXClip(drop.audioClip);
            }
        }

        if (DragableObjects.Count <= 0)
        {
            foreach (var d in DragableObjects)
                d.btn.interactable = false;

            if (hasSecondPart)
            {
                startSecondPart.Invoke();
                return;
            }

            UIUtilities.instance.OnGameCompleted();
        }
    }

    /// <summary>
    /// Pops each draggable 0.1 seconds apart, then unlocks them all 0.5 seconds after the last one.
    /// </summary>
    private IEnumerator DoInitialPop()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < DragableObjects.Count; i++)
        {
            DragableObjects[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        foreach (var drag in DragableObjects)
            drag.btn.interactable = true;
    }
}
