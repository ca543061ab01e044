/*
 * Runs a word version of the rising-balloon game. Each round gives the balloons word pictures,
 * text images and clips: words named like the active letter are correct, and randomly drawn words
 * fill the remaining balloons. SetTask copies the balloon and position lists, assigns the words by
 * index and starts InitTask from the base class. A spawn point is used once per round. One correct
 * tap ends the round: unspawned balloons are dropped and every rising balloon fades and resets,
 * which empties both lists so the base state machine completes the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UpAndAwayUnit2Functions : UpAndAwayFunctionsMain
{
    /// <summary>
    /// Each round uses the matching words plus totalBalloons - 1 random others; the assignment loop
    /// reads activeWords by balloon index, so activeWords needs an entry for each balloon.
    /// </summary>
    [SerializeField] private int totalBalloons = 3;
    [SerializeField] private List<Word> words;
    private List<Word> activeWords = new List<Word>();

    /// <summary>
    /// Spawn points still unused this round.
    /// </summary>
    public List<Transform> positionsClone = new List<Transform>();

    protected override float maxHeight
    {
        get
        {
            return 1400;
        }
    }

    /// <summary>
    /// Clearing balloonsClone stops further spawns. Fading every active balloon, the tapped one
    /// too, resets them all, so the round ends when the 2 second fades complete.
    /// </summary>
    protected override void OnBalloonClicked(BalloonButton balloon)
    {
        if (isCorrectBalloon(balloon))
        {
            AudioManager.instance.PlayCorrectSFX();
            AudioManager.instance.PlaySFXClip(balloon.audioClip);
            UIUtilities.instance.SpawnParticles(correctAnswerPS, balloon.wordImg.transform.position);
            UIUtilities.instance.PauseInteraction(10f);
            balloon.PlayCorrectAnswerAnim();
            balloonsClone.Clear();

            foreach (BalloonButton b in activeBalloons)
            {
                // The label's Image holds the word's text sprite; its fade completion triggers the
                // reset.
                Image img = b.letter.GetComponent<Image>();
                b.img.DOFade(0, 2f);
                b.wordImg.DOFade(0, 2f);
                img.DOFade(0, 2f).OnComplete(() =>
                {
                    ResetBalloon(b);
                });
            }
        }
        else
        {
            ChallengingExercisePanel.instance.RemoveToken();
            balloon.PlayWrongAnswerAnim();
            AudioManager.instance.PlayWrongSFX();
        }
    }

    /// <summary>
    /// Correctness comes from the base isCorrectBalloon, which compares the active letter's name
    /// with each label name, and these label names are set to word names below.
    /// </summary>
    protected override void SetTask()
    {
        balloonsClone = new List<BalloonButton>(balloons);
        positionsClone = new List<Transform>(positions);
        activeLetter = letters[0];

        activeWords.Clear();

        // Words are assigned by index, so the balloon order after this call decides which balloon
        // gets which word.
        balloons.Shuffle();

        AssignWordsToBalloons();
        StartCoroutine(InitTask());
    }

    private void AssignWordsToBalloons()
    {
        List<Word> allWords = new List<Word>(words);

        for (int i = 0; i < allWords.Count; i++)
        {
            // Words whose name equals the active letter's name go first and land on the first
            // balloons.
            if (allWords[i].name == activeLetter.name)
            {
                activeWords.Add(allWords[i]);
                allWords.Remove(allWords[i]);
            }
        }

        // Distractors are drawn without replacement. Example: with totalBalloons 3 and one
        // matching word, activeWords ends with three entries.
        for (int i = 0; i < totalBalloons - 1; i++)
        {
            int randomIndex = Random.Range(0, allWords.Count);

            activeWords.Add(allWords[randomIndex]);
            allWords.Remove(allWords[randomIndex]);
        }

        for (int i = 0; i < balloons.Count; i++)
        {
            balloons[i].wordImg.sprite = activeWords[i].sprite;
            balloons[i].wordImg.SetNativeSize();

            Image img = balloons[i].letter.GetComponent<Image>();
            img.sprite = activeWords[i].textImage;
            img.SetNativeSize();

            balloons[i].audioClip = activeWords[i].clip;

            balloons[i].letter.name = activeWords[i].name;
            balloons[i].btn.interactable = true;
            balloons[i].img.DOFade(1f, 0.1f);
            balloons[i].wordImg.DOFade(1f, 0.1f);
            img.DOFade(1f, 0.1f);
        }
    }

    /// <summary>
    /// Uses the same timing as the base version, but removes the chosen position, so no two
    /// balloons of a round share a point. There must be at least as many positions as balloons
    /// spawned.
    /// </summary>
    protected override void SpawnBalloons(float minT, float maxT)
    {
        if (balloonsClone.Count == 0)
        {
            return;
        }
        t += Time.deltaTime;

        if (t >= nextT)
        {
            int balloonIndex = Random.Range(0, balloonsClone.Count);
            int positionIndex = Random.Range(0, positionsClone.Count);

            BalloonButton balloon = balloonsClone[balloonIndex];
            balloon.transform.position = positionsClone[positionIndex].position;

            positionsClone.Remove(positionsClone[positionIndex]);

            activeBalloons.Add(balloon);
            balloonsClone.Remove(balloon);

            nextT = Random.Range(minT, maxT);
            t = 0;
        }
    }

    /// <summary>
    /// Inspector entry: name is matched against letter names, sprite is the picture, textImage is
    /// the word's text graphic, and clip plays on a correct tap.
    /// </summary>
    [System.Serializable]
    class Word
    {
        public string name;
        public Sprite sprite;
        public Sprite textImage;
        public AudioClip clip;
    }
}
