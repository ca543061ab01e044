/*
 * Runs an ordered matching round. Drops are paired at random with task sprites and clips, and the
 * child must drop the right item on one announced target at a time. Start assigns the tasks and
 * subscribes to drag events. OnGameBegin calls SetTask, which picks the first remaining drop and
 * its draggable, then plays a numbered instruction. A correct drop runs OnTaskCompleted, which
 * removes that drop and, after 2 seconds, moves on to the next drop and number clip or ends the
 * game. currentDrop, currentDrag and currentIndex carry the task across these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Playroom2JobsFunctions: MonoBehaviour
{
    [SerializeField]
    ParticleSystem correctParticles = null;

    [SerializeField]
    List<DragObject> DragableObjects = null;

    [SerializeField]
    private List<DropObject> DropObjects = null;

    [SerializeField]
    private List<Transform> dragPositions = null, dropPositions = null;

    [System.Serializable]
    public class Task
    {
        public Sprite sprite;
        public AudioClip clip, correctClip;
    }

    [SerializeField]
    private List<AudioClip> numbers = null;

    [SerializeField]
    private List<Task> tasks = null;

    private DropObject currentDrop;
    private DragObject currentDrag;

    /// <summary>
    /// Index into numbers for the clip that announces the current step. It rises by one per
    /// completed task, so numbers needs at least as many clips as there are drops.
    /// </summary>
    private int currentIndex;

    private void Awake()
    {
        DragableObjects.Select(x => x.transform).ToList().ShufflePositions(dragPositions);
        DropObjects.Select(x => x.transform).ToList().ShufflePositions(dropPositions);
    }

    private void Start()
    {
        foreach (var drag in DragableObjects)
        {
            drag.btn.interactable = false;
            drag.dragged += OnDragged;
            drag.dragEnd += OnDragEnd;
        }

        for (int i = 0; i < DropObjects.Count; i++)
        {
            // Each drop gets a different random task, because the chosen task is removed. tasks
            // and DragableObjects need at least as many entries as DropObjects.
            int index = Random.Range(0, tasks.Count);
            DropObjects[i].GetComponent<Image>().sprite = tasks[index].sprite;
            DropObjects[i].audioClip = tasks[index].clip;
            // The draggable at the same list index gets the task's correct clip, which is played
            // when the current target is matched.
            DragableObjects[i].audioClip = tasks[index].correctClip;
            tasks.Remove(tasks[index]);

            // Plays "Idle" on animator layer 1.
            DropObjects[i].anim.Play("Idle", 1);
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.35f, 1f);

        StartCoroutine(DoInitialPop());

        StartCoroutine(SetTask(1f));

        // SetTask runs synchronously up to its first yield, so currentDrag and currentDrop are
        // already set when this line reads their clip lengths.
        UIUtilities.instance.PauseInteraction(currentDrag.audioClip.length + currentDrop.audioClip.length + 1f);
    }

    private void OnDragged(DragObject drag, DropObject drop)
    {
    }

    private void OnDragEnd(DragObject drag, DropObject drop)
    {
        if (drop != null)
        {
            // Dropping on any target other than currentDrop counts as wrong, even if the names
            // fit.
            if (drop == currentDrop && drop.name.Contains(drag.name))
            {
                UIUtilities.instance.PauseInteraction(currentDrag.audioClip.length + currentDrop.audioClip.length + 3f);

                UIUtilities.instance.SpawnParticles(correctParticles, (drop.star != null ? drop.star.transform : drop.transform).position);
                AudioManager.instance.PlayCorrectSFX();

                AudioManager.instance.PlaySpellingClip(currentDrag.audioClip);

                // The draggable is hidden but stays in DragableObjects. Progress is tracked by
                // removing drops.
                drag.gameObject.SetActive(false);
                drop.correctImage.SetActive(true);
                drop.btn.interactable = false;
                if (drop.star != null)
                    drop.star.SetActive(false);

                StartCoroutine(OnTaskCompleted());
            }
            else
            {
                UIUtilities.instance.PauseInteraction(currentDrag.audioClip.length + currentDrop.audioClip.length + 0.5f);

                AudioManager.instance.PlayWrongSFX();
                // Replays the number and target instructions half a second after the wrong sound.
                StartCoroutine(PlayAudioInstructions(0.5f));
            }
        }
    }

    private IEnumerator SetTask(float waitTime)
    {
        // Takes the first remaining drop. If several draggables contain its name, the last one in
        // list order becomes currentDrag.
        currentDrop = DropObjects[0];

        foreach (DragObject dragObj in DragableObjects)
        {
            if (dragObj.name.Contains(currentDrop.name))
                currentDrag = dragObj;
        }


        yield return StartCoroutine(PlayAudioInstructions(waitTime));


    }

    private IEnumerator OnTaskCompleted()
    {
        DropObjects.Remove(currentDrop);

        yield return new WaitForSeconds(2f);

        
        if(DropObjects.Count <=0)
            UIUtilities.instance.OnGameCompleted();
        else
        {
            currentIndex++;
            StartCoroutine(SetTask(1f));
        }

    }

    /// <summary>
    /// Plays the step number, then the target's clip, waiting out each clip's length so the two
    /// don't overlap.
    /// </summary>
    private IEnumerator PlayAudioInstructions(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        AudioManager.instance.PlaySpellingClip(numbers[currentIndex]);

        yield return new WaitForSeconds(numbers[currentIndex].length);

        AudioManager.instance.PlaySpellingClip(currentDrop.audioClip);

        yield return new WaitForSeconds(currentDrop.audioClip.length);

    }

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
