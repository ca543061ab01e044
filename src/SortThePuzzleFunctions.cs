/*
 * Runs a series of picture puzzles from a task list. Each task puts its piece sprites on a shared
 * set of drag items and drop targets. Dragging every piece onto the target with the same name
 * finishes the task. SetTask loads the first remaining task and resets activeDragObjects, and
 * correct drops shrink that list. When it empties, OnTaskCompleted removes the task, reveals the
 * finished picture and its word, and loads the next task or completes the game. Start loads the
 * first task, so OnGameBegin must follow Start for the pop to find its items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Random = UnityEngine.Random;
using UnityEngine.Events;
using DG.Tweening;

public class SortThePuzzleFunctions : MonoBehaviour
{
    /// <summary>
    /// Theme volume applied over one second when the game begins.
    /// </summary>
    [SerializeField] float themeVolume = 0.35f;
    [SerializeField] private ParticleSystem correctPS;
    [SerializeField] private Rainbow rainbow;

    [SerializeField] private Image puzzleStartImage;
    [SerializeField] private Image puzzleFinalImage;

    [SerializeField] private Image puzzleTextImage;

    [SerializeField] private List<DragObject> dragObjects;
    [SerializeField] private List<DropObject> dropObjects;

    [SerializeField] private List<Transform> dragPositions;

    [SerializeField] private List<Task> tasks;

    private Task currentTask;


    private List<DragObject> activeDragObjects;

    private void Awake()
    {
    }

    void Start()
    {
        foreach (var drag in dragObjects)
        {

            drag.dragBegin += OnDragBegin;
            drag.dragged += OnDragged;
            drag.dragEnd += OnDragEnd;
        }
        SetTask();
    }

    public void OnGameBegin()
    {
        StartCoroutine(DoInitialPop());
        UIUtilities.instance.PauseInteraction(1.5f);
        AudioManager.instance.SetThemeVolume(themeVolume, 1);
        TutorialManager.instance.RunTutorial(1);
        puzzleStartImage.GetComponentInParent<Animator>().Play("Enter From Left");
    }
    
    void OnDragBegin(DragObject drag)
    {
        // Making the dragged item the last sibling draws it above the other UI elements under the
        // same parent.
        drag.transform.SetAsLastSibling();
    }

    void OnDragged(DragObject drag , DropObject drop) {

    }

    void OnDragEnd(DragObject drag, DropObject drop) {


        if (drop != null) {
          
            // SetTask gives each drag and drop its name from the same sprite, so exact equality
            // pairs each piece only with its own target.
            if( drop.name == drag.name) {
                OnCorrectAnswer(drag, drop);
            }
            else {
                AudioManager.instance.PlayWrongSFX();
            }
        }

        // This check runs after every release, including misses, so the task completes on the
        // release that removes the last active item.
        if (!(activeDragObjects.Count > 0)) {
            StartCoroutine(OnTaskCompleted());
        }
    }

    void OnCorrectAnswer(DragObject drag, DropObject drop)
    {
        AudioManager.instance.PlayCorrectSFX();
        AudioManager.instance.PlaySFXClip(drop.audioClip);
        UIUtilities.instance.SpawnParticles(correctPS, drop.transform.position);
        ChangeState(drag, drop, false);
        // Only the copy shrinks; dragObjects keeps every item so SetTask can reuse them.
        activeDragObjects.Remove(drag);
    }

    IEnumerator OnTaskCompleted()
    {
        // Tasks are always taken from index 0, so removing the current one makes the next SetTask
        // load the following task in list order.
        tasks.Remove(currentTask);
        puzzleFinalImage.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        puzzleTextImage.DOFade(1, 1);
        AudioManager.instance.PlaySFXClip(currentTask.wordClip);
        // For a 1.2-second word clip, the reveal takes 1 + 1.7 + 3 + 1 = 6.7 seconds before the
        // next task or the end.
        yield return new WaitForSeconds(currentTask.wordClip.length + 0.5f);
        rainbow.SpawnRainbow(3);
        yield return new WaitForSeconds(3);
        puzzleTextImage.DOFade(0, 0.5f);
        yield return new WaitForSeconds(1);
        if (tasks.Count == 0) {
            UIUtilities.instance.OnGameCompleted();
        }
        else {
            SetTask();
        }
    }
    
    void SetTask()
    {
        // A zero-duration fade hides the finished picture at once, before its sprite is swapped.
        puzzleFinalImage.DOFade(0, 0f);
        activeDragObjects = new List<DragObject>(dragObjects);
        currentTask = tasks[0];
        // Shuffling comes before the loop, so each item's initPos below records its new slot.
        UIExtensions.ShufflePositions(dragObjects.Select(drag => drag.transform).ToList(), dragPositions);
        puzzleStartImage.AssignSpriteToImage(currentTask.startSprite);
        puzzleFinalImage.AssignSpriteToImage(currentTask.finalSprite);
        puzzleTextImage.AssignSpriteToImage(currentTask.textSprite, Vector2.one * 0.7f);
        int count = dropObjects.Count;
        // The loop runs over the drop count, so piecesSprites and activeDragObjects need at least
        // that many entries.
        for (int i = 0; i < count; i++)
        {
            Sprite sprite = currentTask.piecesSprites[i];
            DragObject drag = activeDragObjects[i];
            drag.initPos = drag.transform.position;
            drag.img.AssignSpriteToImage(sprite);
            // Drag and drop both take the sprite's name, which is what OnDragEnd compares.
            drag.name = sprite.name;
            DropObject drop = dropObjects[i];
            drop.GetComponent<Image>().AssignSpriteToImage(sprite);
            drop.correctImage.GetComponent<Image>().AssignSpriteToImage(sprite);
            drop.name = sprite.name;
            ChangeState(drag, drop, true);
          
        }
    }

    /// <summary>
    /// True shows the piece, hides the target's filled image and enables its button; false does the
    /// reverse once the piece is placed.
    /// </summary>
    void ChangeState(DragObject drag, DropObject drop, bool isDragActive)
    {
        drag.gameObject.SetActive(isDragActive);
        drop.correctImage.SetActive(!isDragActive);
        drop.btn.interactable = isDragActive;
    }

    IEnumerator DoInitialPop()
    {
        yield return new WaitForSeconds(0.5f);
        // Uses activeDragObjects, which SetTask filled during Start.
        for (int i = 0; i < activeDragObjects.Count; i++)
        {
            activeDragObjects[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }
    }

    [Serializable]
    class Task
    {
        public string name;
        public Sprite startSprite;
        public Sprite finalSprite;
        public Sprite textSprite;
        public AudioClip wordClip;
        /// <summary>
        /// SetTask reads these by drop position, one sprite per target.
        /// </summary>
        public List<Sprite> piecesSprites;
    }
}
