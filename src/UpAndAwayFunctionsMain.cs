/*
 * Runs one rising-balloon round per letter. SetTask labels each balloon with the first character
 * of its name and refills balloonsClone with every balloon. InitTask then moves the state machine
 * to GAME_LOOP, where SpawnBalloons releases one balloon at a time into activeBalloons after a
 * random delay and MoveBalloons lifts them until ResetBalloon parks them below. When both lists
 * are empty, OnTaskCompleted plays a rainbow and then either ends the game on the last letter or
 * removes the current letter and calls SetTask again. Wrong taps and escaped correct balloons each
 * cost a token.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UpAndAwayFunctionsMain : MonoBehaviour
{
    /// <summary>
    /// Letters in task order; SetTask takes letters[0] as the active one, so removing a finished
    /// letter brings the next one forward.
    /// </summary>
    [SerializeField] protected List<CustomButton> letters;
    [SerializeField] protected List<BalloonButton> balloons;
    /// <summary>
    /// Spawn points; one is drawn at random for each spawn, with replacement, so two balloons may
    /// start at the same point.
    /// </summary>
    [SerializeField] protected List<Transform> positions;

    /// <summary>
    /// Bounds in seconds of the random delay between spawns.
    /// </summary>
    [SerializeField] protected float minSpawnTime;
    [SerializeField] protected float maxSpawnTime;

    [SerializeField] protected float speedMultiplier;
    [SerializeField] protected ParticleSystem correctAnswerPS;
    [SerializeField] private Rainbow rainbow;

    /// <summary>
    /// Balloons of the current round not yet spawned; SetTask refills it and SpawnBalloons drains
    /// it.
    /// </summary>
    [HideInInspector]
    public List<BalloonButton> balloonsClone = new List<BalloonButton>();
    [HideInInspector]
    public List<BalloonButton> activeBalloons = new List<BalloonButton>();

    [SerializeField] private float themeVolume = 0.5f; 
    protected List<BalloonButton> correctBalloons = new List<BalloonButton>();

    protected CustomButton activeLetter;

    /// <summary>
    /// WAIT does nothing per frame, GAME_LOOP spawns and moves balloons, and TASK_COMPLETED starts
    /// the end-of-round coroutine and drops back to WAIT.
    /// </summary>
    protected enum State
    {
        WAIT,
        GAME_LOOP,
        TASK_COMPLETED
    }

    protected State currentState = State.WAIT;

    void Start()
    {
        activeLetter = letters[0];

        foreach (CustomButton letter in letters)
        {
            letter.btn.gameObject.SetActive(false);
        }

        foreach (BalloonButton balloon in balloons)
        {
            // Each listener captures its own balloon, so one handler serves all buttons.
            balloon.btn.onClick.AddListener(() => { OnBalloonClicked(balloon);});
        }

        MainMenuFunctions.instance.InitializeTokensPanel();
    }

    /// <summary>
    /// t accumulates frame time since the last spawn and nextT is the delay it must reach; InitTask
    /// sets nextT to 0, so a round's first balloon spawns on its first GAME_LOOP frame.
    /// </summary>
    protected float nextT = 0;
    protected float t = 0;
    void Update()
    {
        RunStateMachine();
    }

    void RunStateMachine()
    {
        switch(currentState)
        {
            case State.WAIT:
                break;
            case State.GAME_LOOP:
                SpawnBalloons(minSpawnTime, maxSpawnTime);
                MoveBalloons();

                // The round ends once every balloon has spawned and been reset, either by a
                // correct tap's fade or by leaving the top.
                if (activeBalloons.Count == 0 && balloonsClone.Count == 0)
                {
                    currentState = State.TASK_COMPLETED;
                }
                break;
            case State.TASK_COMPLETED:
                StartCoroutine(OnTaskCompleted());
                // Switching to WAIT in the same frame keeps the coroutine from starting again on
                // the next frame.
                currentState = State.WAIT;
                break;
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(themeVolume, 2f);
        UIUtilities.instance.PauseInteraction(3f);
        SetTask();
    }

    /// <summary>
    /// Substring test on names: a balloon labelled "A" matches any active letter whose object name
    /// contains "A", so a letter name with several characters accepts several labels.
    /// </summary>
    protected virtual bool isCorrectBalloon(BalloonButton balloon)
    {
        return activeLetter.name.Contains(balloon.letter.name);
    }

    /// <summary>
    /// A correct balloon keeps rising and stays in activeBalloons until the letter's 2 second fade
    /// completes and resets it. A wrong tap leaves the balloon in play.
    /// </summary>
    protected virtual void OnBalloonClicked(BalloonButton balloon)
    {
        if (isCorrectBalloon(balloon))
        {
            AudioManager.instance.PlayCorrectSFX();
            UIUtilities.instance.SpawnParticles(correctAnswerPS, balloon.letter.transform.position);
            balloon.PlayCorrectAnswerAnim();
            balloon.img.DOFade(0, 2f);
            balloon.letter.DOFade(0, 2f).OnComplete(() =>
            {
                ResetBalloon(balloon);
            });
            if (balloon.wordImg != null)
            {
                balloon.wordImg.DOFade(0, 2f);
            }
            correctBalloons.Remove(balloon);
        }
        else
        {
            ChallengingExercisePanel.instance.RemoveToken();
            balloon.PlayWrongAnswerAnim();
            AudioManager.instance.PlayWrongSFX();
        }
    }

    protected virtual void SetTask()
    {
        activeLetter = letters[0];
        correctBalloons.Clear();

        foreach (BalloonButton balloon in balloons)
        {
            // The label is the first character of the balloon's object name, and the label's name
            // copies it so that isCorrectBalloon can compare names; an empty name makes Substring
            // throw.
            balloon.letter.text = balloon.name.Substring(0, 1);
            balloon.letter.name = balloon.letter.text;

            if (activeLetter.name.Contains(balloon.letter.name))
            {
                correctBalloons.Add(balloon);
            }

            balloon.btn.interactable = true;
            // Restores full opacity in 0.1 seconds after the previous round's fade-outs.
            balloon.img.DOFade(1f, 0.1f);
            balloon.letter.DOFade(1f, 0.1f);
            if (balloon.wordImg != null)
            {
                balloon.wordImg.DOFade(1f, 0.1f);
            }
        }

        // A copy, so spawning can remove entries without changing balloons.
        balloonsClone = new List<BalloonButton>(balloons);
        StartCoroutine(InitTask());
    }

    /// <summary>
    /// Waits 0.5 seconds, pops the letter, waits 0.5 more and plays its clip; only then does
    /// GAME_LOOP begin, so no balloon spawns during the intro.
    /// </summary>
    protected IEnumerator InitTask()
    {
        yield return new WaitForSeconds(0.5f);
        activeLetter.anim.Play("Pop");

        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlaySpellingClip(activeLetter.audioClip);

        nextT = 0;
        currentState = State.GAME_LOOP;
    }

    private IEnumerator OnTaskCompleted()
    {
        UIUtilities.instance.PauseInteraction(7.5f);
        yield return new WaitForSeconds(0.5f);
        rainbow.SpawnRainbow(4);
        yield return new WaitForSeconds(4f);

        if (letters.Count == 1)
        {
            activeLetter.btn.interactable = false;
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            activeLetter.anim.Play("Pop Out");
            letters.Remove(activeLetter);

            SetTask();
        }
    }

    /// <summary>
    /// Spawns at most one balloon per call. Example: with minT 1 and maxT 3, a spawn might set
    /// nextT to 2.1 and t to 0, and the next spawn comes on the first frame where t reaches 2.1.
    /// </summary>
    protected virtual void SpawnBalloons(float minT, float maxT)
    {
        if (balloonsClone.Count == 0)
        {
            return;
        }
        t += Time.deltaTime;

        if (t >= nextT)
        {
            int balloonIndex = Random.Range(0, balloonsClone.Count);
            int positionIndex = Random.Range(0, positions.Count);

            BalloonButton balloon = balloonsClone[balloonIndex];
            balloon.transform.position = positions[positionIndex].position;

            activeBalloons.Add(balloon);
            balloonsClone.Remove(balloon);

            nextT = Random.Range(minT, maxT);
            t = 0;
        }

    }

    protected virtual float maxHeight
    {
        get
        {
            return 1200;
        }
    }

    protected virtual void MoveBalloons()
    {
        // Runs backwards because ResetBalloon removes the current entry.
        for (int i = activeBalloons.Count - 1; i >= 0; i--)
        {
            BalloonButton balloon = activeBalloons[i];
            balloon.transform.Translate(Vector2.up * speedMultiplier * Time.deltaTime);

            if (balloon.transform.localPosition.y >= maxHeight)
            {
                ResetBalloon(balloon);

                // Letting a correct balloon escape off the top counts as a mistake and costs a
                // token; a tapped one (locked, still fading) has been answered.
                if (isCorrectBalloon(balloon) && balloon.btn.interactable)
                {
                    ChallengingExercisePanel.instance.RemoveToken();
                }
            }
        }
    }

    /// <summary>
    /// Keeps x and z and parks the balloon at local y -1500, far under maxHeight, until a later
    /// round spawns it again.
    /// </summary>
    protected void ResetBalloon(BalloonButton balloon)
    {
        activeBalloons.Remove(balloon);

        Vector3 pos = balloon.transform.localPosition;
        pos.y = -1500;
        balloon.transform.localPosition = pos;
    }
}
