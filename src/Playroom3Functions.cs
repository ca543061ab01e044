/*
 * Runs a drag-and-match round in which each draggable must land on a target whose name contains
 * its name, and every correct match makes all kids play their excited animation. Start locks the
 * draggables and subscribes to their drag events. OnGameBegin pops them in and unlocks them.
 * OnDragEnd removes matched draggables until none remain, then completes the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Playroom3Functions : MonoBehaviour
{
    [SerializeField]
    ParticleSystem correctParticles = null;

    [SerializeField]
    List<DragObject> DragableObjects = null;

    [SerializeField]
    private List<DropObject> DropObjects = null;

    [SerializeField]
    private List<HeroObject> kids = null;

    void Start()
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
    }

    private void OnDragged(DragObject drag, DropObject drop)
    {
    }

    private void OnDragEnd(DragObject drag, DropObject drop)
    {
        if (drop != null)
        {
            if (drop.name.Contains(drag.name))
            {
                UIUtilities.instance.SpawnParticles(correctParticles, drop.transform.position);
                AudioManager.instance.PlayCorrectSFX();
                
                // The drop's clip is skipped if this target was already completed and its button
                // locked.
                if (drop.btn.interactable)
                    AudioManager.instance.PlaySFXClip(drop.audioClip);

                foreach (var kid in kids)
                    kid.PlayHeroExcited();

                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                // Emptying DragableObjects is what ends the game below. A wrong or null drop
                // leaves the list unchanged.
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

            UIUtilities.instance.OnGameCompleted();
        }
    }

    /// <summary>
    /// Draggables pop 0.1 seconds apart, then all unlock half a second after the last one.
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
