/*
 * Runs a letter-matching round with two picture choices. SetTask picks a random remaining task,
 * fills both choice buttons and then animates the cloud, the letter and the choices in.
 * OnButtonClicked checks the clicked choice against the letter shown in the cloud. A correct
 * answer removes the task, and OnTaskCompleted either starts the next task or ends the game when
 * the list is empty. A wrong answer costs a token.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SuperHeroesFunctions : MonoBehaviour
{
    [SerializeField] private Animator cloudAnim;
    [SerializeField] private HeroObject superGirl;
    [SerializeField] private ParticleSystem correctAnswerPS;
    [SerializeField] private Rainbow rainbow;
    [SerializeField] private CustomButton cloudLetterButton;
    [SerializeField] private List<CustomButton> choices;
    /// <summary>
    /// Each task needs at least two entries in choiceSprites and in choiceClips, because SetChoices
    /// reads indexes 0 and 1.
    /// </summary>
    [SerializeField] private List<Task> tasks;
    private Task currentTask;
    private TextMeshProUGUI cloudText;


    /// <summary>
    /// Marked serializable so the task list can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    private class Task
    {
        public string letter;
        public AudioClip letterClip;
        public List<Sprite> choiceSprites;
        public List<AudioClip> choiceClips;
    }

    private void Start()
    {
        foreach(var choice in choices)
        {
            // The foreach variable is new on each pass, so each listener passes its own button.
            choice.btn.onClick.AddListener(()=>OnButtonClicked(choice));
        }

        cloudLetterButton.btn.onClick.AddListener(()=>
        {
            UIUtilities.instance.PauseInteraction(cloudLetterButton.audioClip.length);
        });
        cloudText = cloudLetterButton.GetComponentInChildren<TextMeshProUGUI>();
        cloudAnim.Play("Start Position");
        MainMenuFunctions.instance.InitializeTokensPanel();
    }
    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.1f, 2f);
        superGirl.PlayEnterAnim();
        StartCoroutine(SetTask());
        UIUtilities.instance.PauseInteraction(5f);
        TutorialManager.instance.RunTutorial(4f);
    }
    private void OnButtonClicked(CustomButton button)
    {
        TutorialManager.instance.DisableTutorial();
        // SetChoices copies the sprite's name onto the image, so a choice is correct when the
        // first character of its sprite name equals the cloud text. For example, the sprite "Ball"
        // matches the letter "B".
        if (button.img.name.Substring(0,1) == cloudText.text)
        {            
            // The 13 second pause covers the 7.5 seconds of OnTaskCompleted plus the 1 second
            // start of the next SetTask.
            UIUtilities.instance.PauseInteraction(13f);
            UIUtilities.instance.SpawnParticles(correctAnswerPS, button.transform.position);
            AudioManager.instance.PlayCorrectSFX();
            button.PlayCorrectAnswerAnim();
            // Removing the task keeps it from being picked again, and an empty list is what ends
            // the game.
            tasks.Remove(currentTask);
            superGirl.PlayHeroExcited();
            StartCoroutine(OnTaskCompleted());
        }
        else
        {
            ChallengingExercisePanel.instance.RemoveToken();
            AudioManager.instance.PlayWrongSFX();
            button.PlayWrongAnswerAnim();
            UIUtilities.instance.PauseInteraction(button.audioClip.length);
        }
        
    }
    private IEnumerator SetTask()
    {
        // The integer Range excludes its upper bound, so the index runs from 0 to Count - 1. The
        // list must not be empty.
        int randomTaskIndex = Random.Range(0, tasks.Count);
        currentTask = tasks[randomTaskIndex];
        // Range(0, 100) gives 0 to 99, so values 51 to 99 swap the choices, which is 49 times in
        // 100.
        var swapChoices = Random.Range(0, 100) > 50;
        SetChoices(0, swapChoices ? 1 : 0);
        SetChoices(1, swapChoices ? 0 : 1);
        cloudText.text = currentTask.letter;
        cloudLetterButton.audioClip = currentTask.letterClip;
        yield return new WaitForSeconds(1);

        cloudAnim.Play("Enter");
        yield return new WaitForSeconds(1.7f);
        AudioManager.instance.PlaySpellingClip(currentTask.letterClip);
        cloudLetterButton.anim.Play("Pop");
        yield return new WaitForSeconds(1);
        foreach(var choice in choices)
        {
            choice.btn.interactable = true;
            choice.anim.Play("Pop");
        }
    }
    private IEnumerator OnTaskCompleted()
    {
        // The 3 second wait lets the correct-answer animation and particles play before the
        // choices leave.
        yield return new WaitForSeconds(3);
        foreach(var choice in choices)
        {
            choice.anim.Play("Pop Out");
        }
        cloudLetterButton.anim.Play("Pop Out");
        yield return new WaitForSeconds(0.5f);
        cloudAnim.Play("Exit");
        rainbow.SpawnRainbow(3.5f);
        yield return new WaitForSeconds(4);
        if(tasks.Count == 0)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            StartCoroutine(SetTask());
        }
    }    
    /// <summary>
    /// Fills choice slot i with entry j of the current task. Renaming the image to the sprite's
    /// name is what OnButtonClicked later compares.
    /// </summary>
    void SetChoices(int i,int j)
    {
        choices[i].audioClip = currentTask.choiceClips[j];
        choices[i].img.sprite = currentTask.choiceSprites[j];
        choices[i].img.name = currentTask.choiceSprites[j].name;
        choices[i].img.SetNativeSize();
    }
}
