/*
 * Runs a family matching round that opens with a chant: the theme is turned down, and members are
 * highlighted in pairs in time with the song before the draggables can be moved. Awake scatters
 * the draggables over dragPositions, Start locks them and subscribes to drag events, and
 * OnGameBegin starts SongSequenceAnim. OnDragEnd removes each matched target from DropObjects, and
 * the game completes when none are left.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DefaultExecutionOrder(100000)]
public class PlayroomFamilyTimeFunctions : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem correctParticles = null;

    [SerializeField]
    private List<DragObject> DragableObjects = null;

    [SerializeField]
    private List<DropObject> DropObjects = null;

    [SerializeField]
    private List<Transform> dragPositions = null;

    [SerializeField]
    private AudioClip chant = null;

    [SerializeField]
    private ParticleSystem glowPS = null;

    private void Awake()
    {
        // ToList builds a new list of transforms, so the order of DragableObjects, which hlMembers
        // indexes into, is kept.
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
        AudioManager.instance.SetThemeVolume(0f, 2f);

        StartCoroutine(SongSequenceAnim());

        foreach (var drop in DropObjects)
            drop.star.GetComponentInChildren<ParticleSystem>().Play();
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

                if (drop.btn.interactable)
                    AudioManager.instance.PlaySFXClip(drop.audioClip);

                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                drop.star.SetActive(false);
                // Completion here is tracked by removing drops, not draggables.
                DropObjects.Remove(drop);
            }
            else
            {
                AudioManager.instance.PlayWrongSFX();
                AudioManager.instance.PlaySFXClip(drop.audioClip);
            }
        }

        if (DropObjects.Count <= 0)
        {
            foreach (var d in DragableObjects)
                d.btn.interactable = false;

            UIUtilities.instance.OnGameCompleted();
        }
    }

    private IEnumerator SongSequenceAnim()
    {
        UIUtilities.instance.PauseInteraction(30f);

        yield return new WaitForSeconds(1f);

        AudioManager.instance.PlaySFXClip(chant);

        yield return new WaitForSeconds(1f);

        // Each step highlights DragableObjects[hlMembers[i]] for timers[i] seconds. The two arrays
        // must be the same length, and the list needs at least six items. One pass lasts 11.9
        // seconds.
        int[] hlMembers = { 0, 1, 0, 1, 2, 3, 2, 3, 4, 5, 4, 5 };
        float[] timers = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0.9f, 1f };

        // There are two passes, each preceded by 3 seconds and followed by 0.5, so the draggables
        // unlock about 32.8 seconds after the coroutine starts (1 + 1 + 2 × 15.4).
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(HighlightMembers(hlMembers, timers));
            yield return new WaitForSeconds(0.5f);
        }

        foreach (var drag in DragableObjects)
            drag.btn.interactable = true;

        yield return new WaitForSeconds(4f);

        // Brings the theme back up after the song, then starts the tutorial.
        AudioManager.instance.SetThemeVolume(0.35f, 2f);

        TutorialManager.instance.RunTutorial(2f, false);

    }

    /// <summary>
    /// For each index, spawns glow particles at that draggable, plays "Highlighted", waits its
    /// timer, then returns it to "Normal".
    /// </summary>
    private IEnumerator HighlightMembers(int[] memberIndices, float[] highlightTimers)
    {
        for (int i = 0; i < memberIndices.Length; i++)
        {
            UIUtilities.instance.SpawnParticles(glowPS, DragableObjects[memberIndices[i]].transform.position);
            DragableObjects[memberIndices[i]].anim.Play("Highlighted");
            yield return new WaitForSeconds(highlightTimers[i]);
            DragableObjects[memberIndices[i]].anim.Play("Normal");
        }
    }
}
