/*
 * Runs a letter-spotting game over a field of randomly scattered candies. Each Task holds a
 * question and spoken instructions, and the player taps the option button whose name appears in
 * the question. Start builds the candies, shows only the first task and shuffles its options among
 * the shared positions; OnGameBegin then starts SetTask, which plays the instructions. A right
 * answer runs OnTaskCompleted, which removes the task, respawns the candies and calls SetTask
 * again until the last task ends the game. A wrong answer costs a token and replays the
 * instructions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DigTheCandyFunctions : MonoBehaviour
{
    [SerializeField] Camera camera;
    [SerializeField] GameObject candyParent;
    [SerializeField] Candy originalCandy;

    [SerializeField] GameObject questionPanel;
    [SerializeField] Rainbow rainbow;

    TMPro.TextMeshProUGUI questionTMP;

    [SerializeField] UnityEngine.ParticleSystem correctAnsswerPS;


    /// <summary>
    /// Compared against an int loop counter, so a fractional value such as 4.5 spawns 5 candies (i
    /// runs from 0 to 4).
    /// </summary>
    [SerializeField] float totalCandies;
    [SerializeField] List<Sprite> candySprites;

    [SerializeField] List<Task> tasks;
    [SerializeField] List<Transform> positions;

    [SerializeField] List<CustomButton> buttons;

    CustomButton audioButton;

    List<Candy> candies = new List<Candy>();

    Task activeTask;

    /// <summary>
    /// Half the size of the area the candies are scattered over, in candyParent's local units and
    /// centred on its origin.
    /// </summary>
    const float halfWidth = 960f;
    const float halfHeight = 480f;

    void Start()
    {
        // tasks[0] is read before the Count check below, so Start needs at least one task.
        activeTask = tasks[0];

        questionTMP = questionPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>();

        foreach (var item in buttons)
        {
            item.btn.onClick.AddListener(() => OnButtonClicked(item));
        }

        //Initialize the game
        SpawnCandies();
        // Candies stay disabled until SetTask enables them.
        foreach (var c in candies)
        {
            c.enabled = false;
        }

        foreach (var t in tasks)
        {
            t.gameObject.SetActive(false);
        }

        if (tasks.Count > 0)
        {
            activeTask.gameObject.SetActive(true);
        }

        UIExtensions.ShufflePositions(activeTask.transforms, positions);

        // This is done because the Option buttons are also Custom Buttons so GetComponentInChildren would return there
        audioButton = questionPanel.GetComponentInChildren<CustomButton>();
        audioButton.audioClip = activeTask.instructionsClip;
        audioButton.btn.onClick.AddListener(() => StartCoroutine(OnAudioButtonClicked(audioButton)));

        MainMenuFunctions.instance.InitializeTokensPanel();
    }

    public void OnGameBegin()
    {
        StartCoroutine(SetTask());
        TutorialManager.instance.RunTutorial(0.5f, false);
    }

    public void OnButtonClicked(CustomButton customButton)
    {
        if (questionTMP.text.Contains($" {customButton.name}")) //we add space to avoid cases like A and DA
        {
            UIUtilities.instance.SpawnParticles(correctAnsswerPS, customButton.transform.position);
            AudioManager.instance.PlayCorrectSFX();
            StartCoroutine(OnTaskCompleted());
        }
        else
        {
            ChallengingExercisePanel.instance.RemoveToken();
            // Blocks taps for the instruction length plus 2.5 s, which covers the 2 s wait in
            // OnWrongAnswer before the instructions replay.
            UIUtilities.instance.PauseInteraction(activeTask.instructionsClip.length + 2.5f);
            customButton.PlayWrongAnswerAnim();
            AudioManager.instance.PlayWrongSFX();
            StartCoroutine(OnWrongAnswer());
        }
    }

    void SpawnCandies()
    {
        for (int i = 0; i < totalCandies; i++)
        {
            // x falls in [-960, 960] and y in [-480, 480]; the scale is uniform between 1 and 1.2.
            var pos = new Vector3(Random.Range(-halfWidth, halfWidth), Random.Range(-halfHeight, halfHeight), 0);
            float randomScaleNumber = Random.Range(1f, 1.2f);
            var scale = new Vector3(randomScaleNumber, randomScaleNumber, randomScaleNumber);

            Candy candy = Instantiate(originalCandy, candyParent.transform);
            candy.transform.localPosition = pos;
            candy.transform.localScale = scale;

            // The integer overload of Random.Range excludes its maximum, so the index runs from 0
            // to Count-1.
            int randomSpriteNumber = Random.Range(0, candySprites.Count);
            candy.img.sprite = candySprites[randomSpriteNumber];
            candy.img.SetNativeSize();
            candies.Add(candy);
        }
    }

    IEnumerator SetTask()
    {
        // Input stays paused for the instructions plus 1.3 s, which covers the 0.8 + 0.2 s before
        // the clip starts.
        UIUtilities.instance.PauseInteraction(activeTask.instructionsClip.length + 1.3f);

        AudioManager.instance.SetThemeVolume(0.35f, 2f);

        questionTMP.text = activeTask.question;
        audioButton.audioClip = activeTask.instructionsClip;

        foreach (var c in candies)
        {
            c.enabled = true;
        }

        yield return new WaitForSeconds(0.8f);

        questionPanel.GetComponent<Animator>().Play("Pop");

        yield return new WaitForSeconds(0.2f);

        AudioManager.instance.PlaySFXClip(activeTask.instructionsClip);
        
    }

    IEnumerator OnTaskCompleted()
    {
        // The 9 s pause matches the 2 + 6 + 1 s of waits below.
        UIUtilities.instance.PauseInteraction(9f);

        yield return new WaitForSeconds(2f);

        rainbow.SpawnRainbow(6);

        yield return new WaitForSeconds(6f);

        questionPanel.GetComponent<Animator>().Play("Pop Out");

        yield return new WaitForSeconds(1f);

        // A count of 1 means the current task is the last. Otherwise the task is removed and
        // tasks[0] becomes the next one.
        if (tasks.Count == 1)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            activeTask.gameObject.SetActive(false);
            tasks.Remove(activeTask);

            activeTask = tasks[0];
            activeTask.gameObject.SetActive(true);
            UIExtensions.ShufflePositions(activeTask.transforms, positions);

            // Candies are destroyed and rebuilt so each task gets a new random layout.
            foreach (var c in candies)
            {
                Destroy(c.gameObject);
            }
            candies.Clear();

            SpawnCandies();

            StartCoroutine(SetTask());
        }
    }

    IEnumerator OnWrongAnswer()
    {
        yield return new WaitForSeconds(2f);
        AudioManager.instance.PlaySFXClip(activeTask.instructionsClip);
    }

    /// <summary>
    /// Keeps the audio button disabled for the clip's length so replays can't overlap, then clears
    /// any highlight left from hovering.
    /// </summary>
    IEnumerator OnAudioButtonClicked(CustomButton audioButton)
    {
        audioButton.btn.interactable = false;
        yield return new WaitForSeconds(audioButton.audioClip.length);

        if (audioButton.isHighlighted)
        {
            audioButton.anim.SetTrigger("Normal");
        }
        audioButton.isHighlighted = false;

        audioButton.btn.interactable = true;
    }

}
