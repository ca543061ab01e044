/*
 * Decides when the tutorial cursor plays, using a per-frame state machine over idle time and mouse
 * input. After a mouse release it counts seconds without the button held; reaching idleTimer
 * starts the current sequence's first CursorCommand, and a press while it runs starts the
 * sequence's last command and returns to DISABLED. Sequences are GameObjects whose children are
 * CursorCommands, first child as the start and last as the finish. isEnabled follows the state and
 * is read by TutorialCursor to decide whether to keep chaining commands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MyBox;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Seconds without the mouse button held before the cursor appears.
    /// </summary>
    [SerializeField] private float idleTimer = 10f;
    [SerializeField] List<GameObject> sequences;
    /// <summary>
    /// When set, a release in DISABLED never rearms the wait, so the tutorial stays off once
    /// dismissed.
    /// </summary>
    [SerializeField] bool playOnce;

    enum State { DISABLED, ENABLED, WAIT, IDLE }

    private CursorCommand initialCommand;
    private CursorCommand finalCommand;

    private GameObject currentSequence;

    private float t;

    State currentState;

    /// <summary>
    /// Only updated in DISABLED and ENABLED, so it keeps its last value during WAIT and IDLE.
    /// </summary>
    [HideInInspector] public bool isEnabled;
    public static TutorialManager instance;


    private void Awake()
    {
        instance = this;
        currentSequence = sequences[0];

        initialCommand = currentSequence.transform.GetChild(0).GetComponent<CursorCommand>();
    }

    void Update()
    {
        RunStateMachine();
        
    }

    void RunStateMachine()
    {
        switch(currentState)
        {
            case State.DISABLED:
                isEnabled = false;

                if (Input.GetMouseButtonUp(0) && !playOnce)
                {
                    currentState = State.WAIT;
                }

                break;

            case State.WAIT:
                t += Time.deltaTime;

                // Holding the button keeps resetting the count; with idleTimer 10 the cursor
                // appears only after 10 uninterrupted seconds.
                if (Input.GetMouseButton(0))
                {
                    t = 0;
                }

                if (t >= idleTimer)
                {
                    EnableCursor();
                    currentState = State.ENABLED;
                }

                break;

            case State.ENABLED:
                isEnabled = true;

                if (Input.GetMouseButton(0))
                {
                    DisableCursor();
                    currentState = State.DISABLED;
                }

                break;

            // In this class only RunTutorial moves the state out of IDLE.
            case State.IDLE:
                t = 0;
                break;
        }
    }

    public void RunTutorial(float waitTime, bool wait = false)
    {
        StartCoroutine(PlayTutorial(waitTime, wait));
    }

    IEnumerator PlayTutorial(float waitTime, bool wait)
    {
        if (wait)
        {
            currentState = State.WAIT;
        }

        else
        {
            // Without wait, the cursor starts after waitTime whatever the input.
            yield return new WaitForSeconds(waitTime);

            initialCommand.StartBehaviour();
            t = 0;

            currentState = State.ENABLED;
        }
    }

    public void EnterIdle()
    {
        currentState = State.IDLE;
    }

    public void MoveToNextSequence(int index)
    {
        // Reselecting the current sequence does nothing; an index outside the list throws.
        if (currentSequence == sequences[index])
            return;

        currentSequence = sequences[index];
        initialCommand = currentSequence.transform.GetChild(0).GetComponent<CursorCommand>();
    }

    public void DisableTutorial()
    {
        // Coroutines cannot start on an inactive object, so an inactive tutorial is left as it is.
        if (gameObject.activeInHierarchy)
            StartCoroutine(PlayDisableAnim());
    }

    IEnumerator PlayDisableAnim()
    {
        if (isEnabled)
            DisableCursor();

        // Gives the final command one second to play before the object is hidden.
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    void EnableCursor()
    {
        if (t >= idleTimer)
        { 
            initialCommand.StartBehaviour();
            t = 0;
        }
    }

    void DisableCursor()
    {
        // The last child of the current sequence is the closing command.
        finalCommand = currentSequence.transform.GetChild(currentSequence.transform.childCount-1).GetComponent<CursorCommand>();
        finalCommand.StartBehaviour();
    }
}
