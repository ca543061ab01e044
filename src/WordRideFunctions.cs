/*
 * Runs a fill-in-the-missing-letter game. Each round picks a random board element, shows its
 * picture and its text with the gap, plays its clip and remembers which button holds the correct
 * letter. A correct tap shows the full word and removes the element; after the clip and the out
 * animation, a new round starts, or the game ends when no elements remain. A wrong tap costs a
 * token and replays the clip. On a round's third wrong tap, a highlight is spawned on the correct
 * button, and it is stopped when that button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WordRideFunctions : MonoBehaviour
{
    [SerializeField] private List<LetterButton> letters;
    [SerializeField] private List<BoardElement> elements;
    [SerializeField] private Board board;
    [SerializeField] private Animator gameAnim;
    [SerializeField] private Animator tigiAnim;

    [SerializeField] private ParticleSystem correctPS;
    [SerializeField] private ParticleSystem confettiRain;
    [SerializeField] private ParticleSystem highlightPS;

    [SerializeField] private GameObject widescreenImage;

    private BoardElement activeElement;
    /// <summary>
    /// The button whose text name equals correctLetter; it is used to place the highlight and is
    /// set only after SetTask's 3 second wait.
    /// </summary>
    private LetterButton correctButton;

    /// <summary>
    /// Marks that newHightlightedPS is playing, so a correct tap stops it once.
    /// </summary>
    private bool isHighlighted;
    private ParticleSystem newHightlightedPS;
    private int wrongAnswerCount;

    [SerializeField] private float themeVolume = 0.1f;


    /// <summary>
    /// missingText shows while the round runs and correctText after a correct tap; correctLetter is
    /// compared with each button's text object name.
    /// </summary>
    [System.Serializable]
    class BoardElement
    {
        public string correctText;
        public string missingText;
        public string correctLetter;

        public Sprite sprite;
        public AudioClip clip;
    }

    void Start()
    {
        gameAnim.Play("Game Start");

        foreach (LetterButton letter in letters)
        {
            letter.btn.onClick.AddListener(() => { OnButtonClicked(letter); });
            // Buttons stay disabled until OnGameBegin.
            letter.btn.interactable = false;
        }

        MainMenuFunctions.instance.InitializeTokensPanel();
      
    }

    public void OnGameBegin()
    {
        foreach (LetterButton letter in letters)
        {
            letter.btn.interactable = true;
        }

        UIUtilities.instance.PauseInteraction(4f);
        AudioManager.instance.SetThemeVolume(themeVolume, 2f); 
        TutorialManager.instance.RunTutorial(3f, false);

        tigiAnim.Play("Tigi Car Enter");
        StartCoroutine(SetTask());
    }

    private void OnButtonClicked(LetterButton letter)
    {
        TutorialManager.instance.DisableTutorial();
        // The match uses the text object's name, not its displayed text.
        if (letter.txt.name == activeElement.correctLetter)
        {
            UIUtilities.instance.PauseInteraction(11f);
            AudioManager.instance.PlayCorrectSFX();
            AudioManager.instance.PlayOneShotRepetitiveSFX();
            UIUtilities.instance.SpawnParticles(correctPS, letter.transform.position);
            UIUtilities.instance.SpawnParticles(correctPS, board.pos.position);

            if(isHighlighted)
            {
                newHightlightedPS.Stop();
                isHighlighted = false;
            }

            letter.PlayCorrectAnswerAnim();
            letter.btn.interactable = true;

            elements.Remove(activeElement);
            StartCoroutine(OnCorrectAnswer());
        }
        else
        {
            ChallengingExercisePanel.instance.RemoveToken();
            UIUtilities.instance.PauseInteraction(2.5f);
            AudioManager.instance.PlayWrongSFX();
            letter.PlayWrongAnswerAnim();
            StartCoroutine(OnWrongAnswer());

            wrongAnswerCount++;

            // Uses equality, not >=, so the highlight spawns once per round; SetTask resets the
            // count.
            if (wrongAnswerCount == 3)
            {
                newHightlightedPS = Instantiate(highlightPS, correctButton.transform.position, Quaternion.identity);        
                newHightlightedPS.Play();
                isHighlighted = true;
            }
        }
    }

    /// <summary>
    /// Example: 2 seconds here, 3 and 3 in OnTaskCompleted and 3 in SetTask add up to the 11 second
    /// lock, so input returns as the next clip plays.
    /// </summary>
    private IEnumerator OnCorrectAnswer()
    {
        confettiRain.Play();
        board.txt.text = activeElement.correctText;
        yield return new WaitForSeconds(2f);
        AudioManager.instance.PlaySpellingClip(activeElement.clip);
        StartCoroutine(OnTaskCompleted());
    }

    private IEnumerator OnWrongAnswer()
    {
        yield return new WaitForSeconds(2f);
        AudioManager.instance.PlaySpellingClip(activeElement.clip);
    }

    private IEnumerator SetTask()
    {
        // Draws from the remaining elements only; solved ones are removed, so no element repeats.
        int rand = Random.Range(0, elements.Count);
        activeElement = elements[rand];

        board.img.sprite = activeElement.sprite;
        board.img.SetNativeSize();
        board.txt.text = activeElement.missingText;

        gameAnim.GetComponent<Animator>().Play("Game In");

        yield return new WaitForSeconds(3f);
        AudioManager.instance.PlaySpellingClip(activeElement.clip);

        foreach (LetterButton letter in letters)
        {
            if (letter.txt.name == activeElement.correctLetter)
            {
                correctButton = letter;
                break;
            }
        }

        wrongAnswerCount = 0;
    }

    private IEnumerator OnTaskCompleted()
    {
        yield return new WaitForSeconds(3f);
        gameAnim.GetComponent<Animator>().Play("Game Out");

        // Checked after the solved element's removal, so the game ends once the last element has
        // been answered.
        if (elements.Count == 0)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            confettiRain.Stop();
            yield return new WaitForSeconds(3f);
            StartCoroutine(SetTask());
        }
    }
}
