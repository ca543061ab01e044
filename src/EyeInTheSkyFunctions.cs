/*
 * Runs a picture-matching game: each button gets a different random sprite, takes that sprite's
 * name and the word clip with the same name, and then a randomly chosen unmatched word is played
 * for the player to find. Three balloons act as tries: the first two wrong answers each pop a
 * balloon, and later wrong answers highlight the correct button. After a correct pick, the
 * balloons leave and return before the next word, and the coroutines wait by polling the static
 * idleBalloons count until it reads 0 or 3. Once every button is matched, the balloons get a
 * game-over flag and the game completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EyeInTheSkyFunctions : MonoBehaviour
{
    [SerializeField] List<CustomButton> UnmatchedElements;
    [SerializeField] private List<AudioClip> wordClips;
    [SerializeField] private List<Sprite> sprites;
    [SerializeField] private List<Balloon> balloons;
    [SerializeField] private ParticleSystem CorrectAnswerPS, BurstPS, highlightPS;

    [SerializeField] private GameObject GridPanel, Tick,gameScreen;

    [SerializeField] Image faceDefault, faceHappy, faceSad;
    [SerializeField] AudioClip balloonPopSfx;

    [SerializeField] Color DisabledColor;


    /// <summary>
    /// Static, so code outside this class can report how many balloons are idle; this class only
    /// resets it and compares it with 0 and 3.
    /// </summary>
    public static int idleBalloons;
    Balloon currentBalloon;
    /// <summary>
    /// Tries used on the current word: at 0 or 1 a wrong answer pops a balloon; at 2 it only
    /// highlights the correct button.
    /// </summary>
    int activeBalloonsIndex;
    string chosenWord;
    CustomButton correctAnswer;

    ParticleSystem newHightlightedPS;
    bool isHighlighted;
    private void Start()
    {
        InitializeElements();
        currentBalloon = balloons[activeBalloonsIndex];
        MainMenuFunctions.instance.InitializeTokensPanel();
    }

    void InitializeElements()
    {
        // Works on a copy so that drawing without repeats leaves the serialized list intact; it
        // needs at least as many sprites as buttons.
        List<Sprite> spriteList = new List<Sprite>(sprites);

        foreach (CustomButton element in UnmatchedElements)
        {
            // The foreach variable is new in each iteration, so each listener passes its own
            // button.
            element.btn.onClick.AddListener(() => { OnButtonClicked(element); });
            int index = UnityEngine.Random.Range(0, spriteList.Count);
            element.img.sprite = spriteList[index];

            element.img.SetNativeSize();

            spriteList.Remove(spriteList[index]);
            // The sprite name becomes the button's name, which OnButtonClicked compares with the
            // chosen word.
            element.name = element.img.sprite.name;

            // If no clip name matches, the button keeps its audioClip; if several match, the last
            // one wins.
            foreach(AudioClip clip in wordClips)
            {
                if(clip.name == element.name)
                {
                    element.audioClip = clip;
                }
            }
        }
    }

    public void OnGameBegin()
    {
        UIUtilities.instance.PauseInteraction(4.5f);
        AudioManager.instance.SetThemeVolume(0.3f, 2);
        StartCoroutine(EnterAnimations());
    }

    public void OnButtonClicked(CustomButton btn)
    {
        if (btn.name == chosenWord)
        {
            StartCoroutine(OnCorrectAnswer(btn));
            UnmatchedElements.Remove(btn);
            // The next word starts again from the first balloon.
            currentBalloon = balloons[0];
        }
        else
        {
            StartCoroutine(OnWrongAnswer(btn));
        }
    }

    IEnumerator OnCorrectAnswer(CustomButton btn)
    {
        UIUtilities.instance.SpawnParticles(CorrectAnswerPS, btn.transform.position);
        AudioManager.instance.PlayCorrectSFX();
        btn.btn.interactable = false;

        // A correct pick with tries left shows a happy face and, after 2 s, a tick cloned onto the
        // button; on the last try the bear looks sad and any highlight is stopped.
        if (activeBalloonsIndex < 2)
        {
            UIUtilities.instance.PauseInteraction(10f);
            StartCoroutine(ChangeBearExpression(faceHappy, 4f));
            yield return new WaitForSeconds(2);
            GameObject tick = Instantiate(Tick, gameScreen.transform);
            tick.transform.position = btn.transform.position;
            tick.SetActive(true);
        }
        else if (activeBalloonsIndex == 2)
        {
            UIUtilities.instance.PauseInteraction(7f);
            if(isHighlighted)
            {
                newHightlightedPS.Stop();
                isHighlighted = false;
            }
            StartCoroutine(ChangeBearExpression(faceSad, 4f));
        }

        btn.img.color = DisabledColor;

        if (UnmatchedElements.Count <= 0)
        {
            StartCoroutine(OnGameCompleted());
        }
        else
        {
            // The balloons leave and come back: the loops wait for idleBalloons to read 0 and then
            // 3 before a new word is chosen.
            foreach (Balloon balloon in balloons)
            {
                balloon.anim.SetTrigger("TransitToGoodbye");
            }
            while (idleBalloons != 0)
            {
                yield return null;
            }

            activeBalloonsIndex = 0;
            foreach (Balloon balloon in balloons)
            {
                balloon.anim.SetTrigger("TransitToHello");
            }

            while (idleBalloons != 3)
            {
                yield return null;
            }
            AssignRandomWord();
        }

    }

    IEnumerator OnWrongAnswer(CustomButton btn)
    {
        // Each wrong answer costs one token.
        ChallengingExercisePanel.instance.RemoveToken();

        UIUtilities.instance.PauseInteraction(3.1f);

        btn.PlayWrongAnswerAnim();
        AudioManager.instance.PlayWrongSFX();

        StartCoroutine(ChangeBearExpression(faceSad, 2f));

        // Trace: a first wrong answer at index 0 pops balloon 0 and moves to index 1; a second
        // pops balloon 1 and moves to 2; after that, wrong answers pop nothing.
        if (activeBalloonsIndex < 2)
        {
            yield return new WaitForSeconds(1);
            AudioManager.instance.PlaySFXClip(balloonPopSfx);
            yield return new WaitForSeconds(.1f);
            UIUtilities.instance.SpawnParticles(BurstPS, currentBalloon.burstPos.transform.position);
            currentBalloon.sprite.gameObject.SetActive(false);

            activeBalloonsIndex++;
            currentBalloon = balloons[activeBalloonsIndex];
        }
        else if(activeBalloonsIndex == 2)
        {
            yield return new WaitForSeconds(1);

            Vector3 pos;
            // The highlight sits on the correct button at z 200 and is created only once per word,
            // guarded by isHighlighted.
            pos = new Vector3(correctAnswer.transform.position.x, correctAnswer.transform.position.y, 200);

            if (!isHighlighted)
            {
                newHightlightedPS = Instantiate(highlightPS, pos, Quaternion.identity, highlightPS.transform.parent);
                newHightlightedPS.Play();
                isHighlighted = true;
            }

            yield return new WaitForSeconds(.3f);
        }



        // The word is replayed after the feedback: 1.8 s after the click when a balloon pops.
        yield return new WaitForSeconds(.7f);
        PlayWordSound(chosenWord);
    }

    IEnumerator OnGameCompleted()
    {
        UIUtilities.instance.PauseInteraction(1.5f);

        foreach(Balloon balloon in balloons)
        {
            balloon.anim.SetBool("isGameOver", true);
        }
        yield return new WaitForSeconds(1.5f);



        UIUtilities.instance.OnGameCompleted();
    }

    /// <summary>
    /// Picks a remaining button at random and keeps both its name and the button itself, which
    /// later places the highlight.
    /// </summary>
    void AssignRandomWord()
    {
        int index = UnityEngine.Random.Range(0, UnmatchedElements.Count);
        chosenWord = UnmatchedElements[index].name;
        correctAnswer = UnmatchedElements[index];
        PlayWordSound(chosenWord);
    }

    /// <summary>
    /// Plays the first word clip whose name equals the given name; nothing plays if none matches.
    /// </summary>
    void PlayWordSound(string name)
    {
        foreach (AudioClip wordClip in wordClips)
        {
            if (wordClip.name == name)
            {
                AudioManager.instance.PlaySpellingClip(wordClip);
                Debug.Log("i play :D");
                break;
            }
        }
    }

    /// <summary>
    /// Shows the given face in place of the default one for time seconds.
    /// </summary>
    IEnumerator ChangeBearExpression(Image face, float time)
    {
        faceDefault.enabled = false;
        face.enabled = true;

        yield return new WaitForSeconds(time);

        faceDefault.enabled = true;
        face.enabled = false;
    }

    /// <summary>
    /// Resets idleBalloons before the balloons play Hello, then waits for all three to be idle
    /// before playing the first word; OnGameBegin blocks input for 4.5 s meanwhile.
    /// </summary>
    IEnumerator EnterAnimations()
    {
        idleBalloons = 0;
        GridPanel.GetComponent<Animator>().Play("EnterFromRight");
        yield return new WaitForSeconds(1.3f);
        foreach (Balloon balloon in balloons)
        {
            balloon.anim.Play("Hello");
        }

        Debug.Log("hereeeee");
        while (idleBalloons != 3)
        {
            yield return null;
        }
        AssignRandomWord();
    }







}
