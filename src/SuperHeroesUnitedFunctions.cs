/*
 * Runs a word-matching round with two picture choices and a group of heroes. SetTask shows the
 * tutorial, picks a random remaining task, fills both choice buttons, animates the cloud and the
 * choices in, and then plays the word's clip. OnButtonClicked accepts a choice whose sprite name
 * equals the task word. A correct answer removes the task and staggers the heroes' excited
 * animation, and OnTaskCompleted either loops back to SetTask or ends the game when the list is
 * empty.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SuperHeroesUnitedFunctions : MonoBehaviour
{
    [SerializeField] private Animator cloudAnim;
    [SerializeField] private List<HeroObject> superHeroes;
    [SerializeField] private ParticleSystem correctAnswerPS;
    [SerializeField] private Rainbow rainbow;
    [SerializeField] private CustomButton cloudAudioButton;
    /// <summary>
    /// SetChoices writes only slots 0 and 1, so this list needs at least two buttons.
    /// </summary>
    [SerializeField] private List<CustomButton> choices;
    [SerializeField] private List<Task> tasks;
    private Task currentTask;
    
    /// <summary>
    /// Serializable so tasks can be filled in the Inspector. Each task needs two sprites and two
    /// clips, and the correct sprite's name must equal word exactly.
    /// </summary>
    [System.Serializable]
    private class Task
    {
        public string word;
        public AudioClip wordClip;
        public List<Sprite> choiceSprites;
        public List<AudioClip> choiceClips;
    }

    private void Start()
    {
        foreach (var choice in choices)
        {
            // Each pass gets a new foreach variable, so each listener passes its own button.
            choice.btn.onClick.AddListener(() => OnButtonClicked(choice));
        }

        cloudAudioButton.btn.onClick.AddListener(()=>
        {
            UIUtilities.instance.PauseInteraction(cloudAudioButton.audioClip.length);
        });

        cloudAnim.Play("Start Position");
        MainMenuFunctions.instance.InitializeTokensPanel();
    }
    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.1f, 2f);
        // The hero animations and the task setup run as separate coroutines, so the heroes enter
        // while the cloud is being prepared.
        StartCoroutine(PlayHeroesAnim((hero) => hero.PlayEnterAnim()));
        StartCoroutine(SetTask());
        UIUtilities.instance.PauseInteraction(5f);
    }
    private void OnButtonClicked(CustomButton button)
    {

        // This is an exact, case-sensitive match against the full sprite name, which SetChoices
        // copied onto the image.
        if (button.img.name == currentTask.word)
        {
            // The pause covers the 7.5 seconds of OnTaskCompleted and the 1 second start of the
            // next SetTask.
            UIUtilities.instance.PauseInteraction(13f);
            UIUtilities.instance.SpawnParticles(correctAnswerPS, button.transform.position);
            AudioManager.instance.PlayCorrectSFX();
            button.PlayCorrectAnswerAnim();
            tasks.Remove(currentTask);
            StartCoroutine(PlayHeroesAnim((hero) => hero.PlayHeroExcited()));
            StartCoroutine(OnTaskCompleted());
        }
        else
        {
            // A wrong answer takes away a token and blocks input for as long as that choice's clip
            // lasts.
            ChallengingExercisePanel.instance.RemoveToken();
            AudioManager.instance.PlayWrongSFX();
            button.PlayWrongAnswerAnim();
            UIUtilities.instance.PauseInteraction(button.audioClip.length);
        }
    }
    private IEnumerator SetTask()
    {
        TutorialManager.instance.RunTutorial(4f);
        // The upper bound is excluded, so the index is 0 to Count - 1, and the list must not be
        // empty.
        int randomTaskIndex = UnityEngine.Random.Range(0, tasks.Count);
        currentTask = tasks[randomTaskIndex];
        // Values 51 to 99 out of 0 to 99 swap the two choices, which is a 49 in 100 chance.
        var swapChoices = UnityEngine.Random.Range(0, 100) > 50;
        SetChoices(0, swapChoices ? 1 : 0);
        SetChoices(1, swapChoices ? 0 : 1);
        cloudAudioButton.audioClip = currentTask.wordClip;
        yield return new WaitForSeconds(1);

        cloudAnim.Play("Enter");
        yield return new WaitForSeconds(1.2f);
        cloudAudioButton.anim.Play("Pop");
        yield return new WaitForSeconds(1);
        foreach (var choice in choices)
        {
            choice.btn.interactable = true;
            choice.anim.Play("Pop");
        }
        yield return new WaitForSeconds(0.5f);
        // The clip plays about 3.7 seconds after SetTask starts: waits of 1, 1.2, 1 and 0.5
        // seconds.
        AudioManager.instance.PlaySpellingClip(currentTask.wordClip);
    }
    private IEnumerator OnTaskCompleted()
    {
        yield return new WaitForSeconds(3);
        foreach (var choice in choices)
        {
            choice.anim.Play("Pop Out");
        }
        cloudAudioButton.anim.Play("Pop Out");
        yield return new WaitForSeconds(0.5f);
        cloudAnim.Play("Exit");
        rainbow.SpawnRainbow(3.5f);
        yield return new WaitForSeconds(4);
        if (tasks.Count == 0)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            StartCoroutine(SetTask());
        }
    }
    
    /// <summary>
    /// Starts the animation on each hero with a 0.1 second gap. With four heroes, the last one
    /// starts at 0.3 seconds.
    /// </summary>
    private IEnumerator PlayHeroesAnim(Action<HeroObject> playAnim)
    {
        for(int i=0;i< superHeroes.Count;i++)
        {
            playAnim(superHeroes[i]);
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Copies entry j of the current task into choice slot i, including the sprite name that the
    /// answer check uses.
    /// </summary>
    void SetChoices(int i, int j)
    {
        choices[i].audioClip = currentTask.choiceClips[j];
        choices[i].img.sprite = currentTask.choiceSprites[j];
        choices[i].img.name = currentTask.choiceSprites[j].name;
        choices[i].img.SetNativeSize();
    }
}
