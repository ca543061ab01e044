/*
 * Runs a listen-and-pick round. First, a chant highlights chant buttons in order. Then one Choice
 * at a time is asked by playing its question clip, and the player answers by clicking a choice
 * button. A correct click removes the Choice and, after its answer clip, either asks the next one
 * or completes the game; a wrong click replays the question. currentChoice is the state shared by
 * SetTask, the click handler and OnTaskCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public class RobotsSayFunctions : MonoBehaviour
{

    [SerializeField] private ParticleSystem correctParticles;
    [SerializeField] private ParticleSystem glowParticles;

    [SerializeField] private AudioClip chant;

    [SerializeField] private List<Transform> positions;
    [SerializeField] private List<CustomButton> choiceButtons;
    [SerializeField] private List<CustomButton> chantOrderButtons;
    [SerializeField] private List<Choice> choices;
    [SerializeField] private Animator questionMark;
    [SerializeField] private Animator exclamationMark;
    /// <summary>
    /// When false, choices are asked in list order, because SetTask then takes the first remaining
    /// one.
    /// </summary>
    [SerializeField] private bool randomOrder;
    /// <summary>
    /// Switches the chant between five highlights that use both marks and six highlights that use
    /// only the exclamation mark.
    /// </summary>
    [SerializeField] private bool isUnit9;
    /// <summary>
    /// Skips the 2-second delay, the chant clip and the highlights, leaving only the 1- and
    /// 3-second waits before the first question.
    /// </summary>
    [SerializeField] private bool _DebugSkipChant;

    private Choice currentChoice;

    private void Awake()
    {
        UIExtensions.ShufflePositions(choiceButtons.Select(button => button.transform).ToList(), positions);
    }

    void Start()
    {
        foreach (var button in choiceButtons)
        {
            // The lambda captures the loop's own button variable, so each listener reports the
            // button it was added to.
            button.btn.onClick.AddListener(() =>
            {
                OnButtonClicked(button);
            });
            button.btn.interactable = false;
        }

    }
    
    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.2f, 1);
        StartCoroutine(DoInitialPop());
        // Both coroutines run side by side. The buttons stay disabled until the chant sequence
        // ends, which is at least 4 seconds in even when the chant is skipped.
        StartCoroutine(PlayChantSequence());
    }

    void OnButtonClicked(CustomButton button)
    {
        // A click is correct when the button's name contains the current Choice's name, for
        // example "Robot Red" for a Choice named "Red".
        if (button.name.Contains(currentChoice.name))
        {
            // Input pauses for the answer clip's length, which is also how long OnTaskCompleted
            // waits before asking again.
            UIUtilities.instance.PauseInteraction(currentChoice.answer.length);
            UIUtilities.instance.SpawnParticles(correctParticles, button.transform.position);
            AudioManager.instance.PlayCorrectSFX();
            AudioManager.instance.PlaySFXClip(currentChoice.answer);
            button.PlayCorrectAnswerAnim();
            questionMark.Play("Pop Out");
            // The completion check relies on this removal; OnTaskCompleted still reads the removed
            // Choice through currentChoice.
            choices.Remove(currentChoice);
            StartCoroutine(OnTaskCompleted());
        }
        else
        {
            // A wrong click blocks input for the question length plus half a second while the
            // question is replayed.
            UIUtilities.instance.PauseInteraction(currentChoice.question.length + 0.5f);
            AudioManager.instance.PlayWrongSFX();
            AudioManager.instance.PlaySFXClip(currentChoice.question);
            button.PlayWrongAnswerAnim();
        }
    }

    void SetTask()
    {
        if(randomOrder)
        {
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count
            // − 1.
            int index = UnityEngine.Random.Range(0, choices.Count);
            currentChoice = choices[index];
        }
        else
        {
            currentChoice = choices[0];
        }

        // Input is blocked for the question's length plus one second.
        UIUtilities.instance.PauseInteraction(currentChoice.question.length + 1);
        AudioManager.instance.PlaySFXClip(currentChoice.question);
        questionMark.Play("Pop");
    }

    IEnumerator OnTaskCompleted()
    {
        exclamationMark.Play("Pop");
        yield return new WaitForSeconds(currentChoice.answer.length);
        exclamationMark.Play("Pop Out");
        

        // Each correct answer shrinks choices by one, so the game completes after the last one is
        // answered.
        if(choices.Count <= 0)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            SetTask();
        }
    }

    IEnumerator DoInitialPop()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < choiceButtons.Count; i++)
        {
            choiceButtons[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// With the chant on, the isUnit9 path spends 77.5 seconds on highlights and gaps and the other
    /// path 36.8. Both fall between the 3-second lead-in and the final 3-second wait.
    /// </summary>
    IEnumerator PlayChantSequence()
    {
        yield return new WaitForSeconds(1);
        if(!_DebugSkipChant)
        {
            yield return new WaitForSeconds(2);
            AudioManager.instance.PlaySFXClip(chant);
            // The isUnit9 path highlights indices 0 to 4 and the other path 0 to 5, so
            // chantOrderButtons needs five or six entries to match. Each HighlightChoice is
            // awaited, so the highlights run one after another.
            if (isUnit9)
            {
                yield return StartCoroutine(HighlightChoice(0, 14));
                yield return new WaitForSeconds(1f);
                yield return StartCoroutine(HighlightChoice(1, 14.5f));
                yield return new WaitForSeconds(1.5f);
                yield return StartCoroutine(HighlightChoice(2, 14f));
                yield return new WaitForSeconds(2f);
                yield return StartCoroutine(HighlightChoice(3, 14f));
                yield return new WaitForSeconds(2f);
                yield return StartCoroutine(HighlightChoice(4, 14.5f));
            }
            else
            {
                yield return StartCoroutine(HighlightChoice(0, 5.5f));
                yield return new WaitForSeconds(0.6f);
                yield return StartCoroutine(HighlightChoice(1, 6));
                yield return new WaitForSeconds(0.6f);
                yield return StartCoroutine(HighlightChoice(2, 6));
                yield return new WaitForSeconds(0.6f);
                yield return StartCoroutine(HighlightChoice(3, 5.5f));
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(HighlightChoice(4, 5.5f));
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(HighlightChoice(5, 5.5f));
            }
        }
       
        yield return new WaitForSeconds(3);
        foreach (var item in choiceButtons)
        {
            item.btn.interactable = true;
        }
        SetTask();
    }

    /// <summary>
    /// Highlights one chant button for highlightedTimer seconds in total, then returns it to
    /// "Normal".
    /// </summary>
    IEnumerator HighlightChoice(int index, float highlightedTimer)
    {
        UIUtilities.instance.SpawnParticles(glowParticles, chantOrderButtons[index].transform.position);
        chantOrderButtons[index].anim.Play("Highlighted");
        if (isUnit9)
        {
            questionMark.Play("Pop");
            // The four waits are t/4, t/4 + 1, t/4 and t/4 − 1, which sum to t; for 14 they are
            // 3.5, 4.5, 3.5 and 2.5 seconds.
            yield return new WaitForSeconds(highlightedTimer/4);
            questionMark.Play("Pop Out");
            yield return new WaitForSeconds(highlightedTimer/4 + 1);
            exclamationMark.Play("Pop");
            yield return new WaitForSeconds(highlightedTimer/4);
            exclamationMark.Play("Pop Out");
            yield return new WaitForSeconds(highlightedTimer/4 - 1 );
        }
        else
        {
            exclamationMark.Play("Pop");
            // Splits the time in half around the exclamation mark, for example 2.75 and 2.75
            // seconds for 5.5.
            yield return new WaitForSeconds(highlightedTimer/2);
            exclamationMark.Play("Pop Out");
            yield return new WaitForSeconds(highlightedTimer/2);
        }
        chantOrderButtons[index].anim.Play("Normal");
    }

    [Serializable]
    public class Choice
    {
        /// <summary>
        /// Matched as a substring of the clicked button's name.
        /// </summary>
        public string name;
        public AudioClip question;
        public AudioClip answer;
    }
}
