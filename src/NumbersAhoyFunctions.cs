/*
 * Runs a counting round: the child picks a color, taps circles to paint them, and presses check to
 * compare the number of painted circles with the number shown. Start wires up every button and
 * calls SetTask, which always takes the first entry of tasks. OnGameBegin then plays the entry
 * animations, which enable the check button and set hasBegan. A correct check runs
 * OnTaskCompleted, which removes the task and, after 6.5 seconds, loads the next one or ends the
 * game. A wrong check clears the circles, and from the third miss on, particles mark the circles
 * to fill. The fields currentColor, currentNumber, wrongAnswers and isHighlighted are shared
 * across these handlers and reset between tasks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Random = UnityEngine.Random;

public class NumbersAhoyFunctions: MonoBehaviour
{
    [SerializeField]
    private List<CustomButton> colorButtons = null;

    [SerializeField]
    private ParticleSystem magicPS = null, numberPS = null, correctPS = null, indicatorPS = null;

    [SerializeField]
    private Animator tigiAnim = null;

    [SerializeField] private float
        waitTimeBeforeCompletion = 3f;

    [SerializeField]
    private List<Task> tasks = null;

    [SerializeField]
    private Rainbow rainbow = null;

    [SerializeField]
    private Animator numberAnim = null;

    [SerializeField]
    private List<CustomButton> circleButtons = null;

    [SerializeField]
    private CustomButton checkButton = null;

    private CustomButton currentColor;
    private Task currentTask;
    /// <summary>
    /// Count of circles painted in any non-white color. OnTaskButtonClicked keeps it in step with
    /// the circles, and the check compares it with currentTask.number.
    /// </summary>
    private int currentNumber;

    [System.Serializable]
    class Task
    {
        public int number;
        public Sprite numberSprite;
        public AudioClip audioClip;
    }

    private Image numberImage;

    /// <summary>
    /// Wrong checks on the current task. Reset to 0 only when a task is completed.
    /// </summary>
    private int wrongAnswers;

    /// <summary>
    /// isHighlighted stops SpawnCorrectAnswerIndicator from spawning hints twice for one task.
    /// hasBegan stays false until DoInitialPop ends, so the SetTask call from Start neither plays
    /// audio nor touches currentColor.
    /// </summary>
    private bool isHighlighted, hasBegan;

    private List<ParticleSystem> indicatorParticles = new List<ParticleSystem>();

    private bool showTutorial = true;

    private void Awake()
    {
        // Cached here because SetTask, first called from Start, writes the number sprite into it.
        numberImage = numberAnim.GetComponentInChildren<Image>();
    }

    private void Start()
    {
        // Each foreach iteration has its own loop variable, so every lambda passes its own button.
        foreach (CustomButton color in colorButtons)
            color.btn.onClick.AddListener(() => OnColorButtonClicked(color));

        foreach (CustomButton taskbtn in circleButtons)
        {
            taskbtn.btn.onClick.AddListener(() => OnTaskButtonClicked(taskbtn));
            // Circles stay locked until a color is picked, so currentColor is set whenever a
            // circle click arrives.
            taskbtn.btn.interactable = false;
        }

        checkButton.btn.onClick.AddListener(() => OnCheckButtonClicked());
        checkButton.btn.interactable = false;

        SetTask();
    }

    private void OnTaskButtonClicked(CustomButton btn)
    {
        // There are three cases. A circle already in the selected color goes back to white (count
        // -1). A white circle takes the color (count +1). A circle in another color is only
        // recolored, and the count is unchanged. For example, painting three white circles red
        // gives 3, switching one to blue keeps 3, and tapping a red one again gives 2.
        if (btn.img.color == currentColor.img.color)
        {
            btn.img.color = Color.white;
            currentNumber--;
        }
        else if (btn.img.color == Color.white)
        {
            btn.img.color = currentColor.img.color;
            currentNumber++;
        }
        else if (btn.img.color != Color.white)
        {
            btn.img.color = currentColor.img.color;
        }

        UIUtilities.instance.SpawnParticles(magicPS, btn.transform.position);
        AudioManager.instance.PlaySFXClip(btn.audioClip);
    }

    private void OnColorButtonClicked(CustomButton clickedColor)
    {
        if (showTutorial)
        {
            TutorialManager.instance.MoveToNextSequence(1);
            TutorialManager.instance.RunTutorial(1f, false);
        }

        AudioManager.instance.PlayClickSFX();

        foreach (CustomButton button in circleButtons)
            button.btn.interactable = true;

        // Returns the previous color button to its idle, clickable state, so only the chosen color
        // is scaled and locked.
        if (currentColor != null)
        {
            currentColor.anim.SetBool("RunScale", false);
            currentColor.btn.interactable = true;
        }

        currentColor = clickedColor;

        clickedColor.anim.SetBool("RunScale", true);

        // Locking the chosen color stops repeat clicks on it. It is unlocked when another color is
        // picked, or in SetTask.
        clickedColor.btn.interactable = false;
    }

    private void OnCheckButtonClicked()
    {
        if (currentNumber == currentTask.number)
            StartCoroutine(OnTaskCompleted());

        else
            StartCoroutine(OnWrongAnswer());
    }

    private void SetTask()
    {
        // Tasks are taken in list order, because OnTaskCompleted removes the finished one and the
        // next call reads index 0 again.
        currentTask = tasks[0];

        currentNumber = 0;

        foreach (CustomButton btn in circleButtons)
            btn.img.color = Color.white;

        numberImage.AssignSpriteToImage(currentTask.numberSprite);

        foreach (CustomButton button in colorButtons)
            button.btn.interactable = true;

        // Skipped on the first call from Start, where no color has been chosen yet. Later calls
        // replay the number audio and clear the color selection.
        if (hasBegan)
        {
            AudioManager.instance.PlaySFXClip(currentTask.audioClip);

            currentColor.anim.SetBool("RunScale", false);
            currentColor.btn.interactable = true;
            currentColor = null;
        }
    }

    private IEnumerator OnTaskCompleted()
    {
        if (showTutorial)
        {
            TutorialManager.instance.DisableTutorial();
            showTutorial = false;
        }
        
        // Removed first so the Count check at the end sees only the remaining tasks.
        tasks.Remove(currentTask);

        foreach (CustomButton button in colorButtons)
            button.btn.interactable = false;

        checkButton.btn.interactable = false;

        foreach (CustomButton btn in circleButtons)
        {
            btn.btn.interactable = false;
            if (btn.img.color != Color.white)
                btn.PlayCorrectAnswerAnim();
        }

        // Stops the hint particles spawned by SpawnCorrectAnswerIndicator. The list itself is
        // cleared after the waits below.
        if (isHighlighted)
        {
            foreach (ParticleSystem ps in indicatorParticles)
            {
                ps.Stop();
            }
            isHighlighted = false;
        }

        AudioManager.instance.PlayCorrectSFX();
        UIUtilities.instance.SpawnParticles(correctPS, checkButton.transform.position);
        tigiAnim.Play("Excited");

        // The waits total 6.5 seconds (0.5 + 2 + 4), covering the sound, the number audio and the
        // 4-second rainbow before the next task.
        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySFXClip(currentTask.audioClip);

        yield return new WaitForSeconds(2f);

        rainbow.SpawnRainbow(4f);

        yield return new WaitForSeconds(4f);

        wrongAnswers = 0;

        indicatorParticles.Clear();

        if (tasks.Count <= 0)
        {
            UIUtilities.instance.OnGameCompleted();
        }

        else
        {
            SetTask();
            // Re-enabled because it was disabled above. The circles stay locked until a color is
            // clicked again.
            checkButton.btn.interactable = true;
        }
    }

    private IEnumerator OnWrongAnswer()
    {
        // Blocks input for 2.5 seconds while the circles are being reset.
        UIUtilities.instance.PauseInteraction(2.5f);

        AudioManager.instance.PlayWrongSFX();

        yield return new WaitForSeconds(1f);

        // Clears painted circles one at a time, 0.1 seconds apart, so four painted circles take
        // 0.4 seconds to reset.
        for (int i = 0; i < circleButtons.Count; i++)
        {
            if (circleButtons[i].img.color != Color.white)
            {
                circleButtons[i].img.color = Color.white;
                yield return new WaitForSeconds(0.1f);
            }
        }

        currentNumber = 0;

        wrongAnswers++;

        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySFXClip(currentTask.audioClip);

        // Hints appear from the third wrong answer on. A wrongAnswers of 1 or 2 only replays the
        // number audio.
        if (wrongAnswers > 2)
        {
            SpawnCorrectAnswerIndicator();
        }
    }

    private void SpawnCorrectAnswerIndicator()
    {
        if (isHighlighted == false)
        {
            // Marks the first currentTask.number circles, so that number must not exceed
            // circleButtons.Count. Each particle keeps its circle's x and y, with z set to 85.
            for (int i = 0; i < currentTask.number; i++)
            {
                Vector3 indicatorPos = new Vector3(circleButtons[i].transform.position.x, circleButtons[i].transform.position.y, 85f);
                // Spawned under the template's parent and kept in indicatorParticles so
                // OnTaskCompleted can stop them.
                var _indicatorPS = Instantiate(indicatorPS, indicatorPos, Quaternion.identity, indicatorPS.transform.parent);
                _indicatorPS.Play();
                indicatorParticles.Add(_indicatorPS);

            }
            isHighlighted = true;
        }
    }

    private IEnumerator DoInitialPop()
    {
        // Pops the color buttons, then the circles, then the number, 0.1 seconds apart per item,
        // before playing the task audio and enabling the check button.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < colorButtons.Count; i++)
        {
            colorButtons[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < circleButtons.Count; i++)
        {
            circleButtons[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);

        numberAnim.Play("Pop");
        numberPS.Play();

        yield return new WaitForSeconds(0.1f);

        AudioManager.instance.PlaySFXClip(currentTask.audioClip);

        checkButton.btn.interactable = true;

        hasBegan = true;
    }

    public void OnGameBegin()
    {
        // The entry animations and the tutorial run while interaction is paused for 3 seconds.
        AudioManager.instance.SetThemeVolume(0.25f, 1f);

        StartCoroutine(DoInitialPop());
        UIUtilities.instance.PauseInteraction(3f);
        TutorialManager.instance.RunTutorial(3f, false);
    }
}
