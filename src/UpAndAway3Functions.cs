/*
 * Runs a balloon round where every balloon shows a word and only the balloons in correctBalloons
 * carry the current target word. SetTask takes the next word from words in order, fills all
 * balloons with random other words, then overwrites the correct ones. Clicking a correct balloon
 * fades it out and resets it, while a wrong one costs a token.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;

public class UpAndAway3Functions : UpAndAwayFunctionsMain
{
    [SerializeField] List<Word> words;

    [SerializeField] List<BalloonButton> correctBalloons;

    private Word activeWord;

    /// <summary>
    /// Position of the next word to use; SetTask advances it, so it can run at most words.Count
    /// times before the index leaves the list.
    /// </summary>
    private int wordsCount = 0;

    protected override bool isCorrectBalloon(BalloonButton balloon)
    {
        return correctBalloons.Contains(balloon);
    }

    protected override void OnBalloonClicked(BalloonButton balloon)
    {
        if (isCorrectBalloon(balloon))
        {
            AudioManager.instance.PlayCorrectSFX();
            UIUtilities.instance.SpawnParticles(correctAnswerPS, balloon.transform.position);
            balloon.PlayCorrectAnswerAnim();

            // Both fades last 2 s; ResetBalloon runs when the letter fade finishes.
            balloon.img.DOFade(0, 2f);
            balloon.letter.DOFade(0, 2f).OnComplete(() =>
            {
                ResetBalloon(balloon);
            });
        }

        else
        {
            // A wrong click removes one token from the challenge panel.
            ChallengingExercisePanel.instance.RemoveToken();
            balloon.PlayWrongAnswerAnim();
            AudioManager.instance.PlayWrongSFX();
        }
    }

  


    protected override void SetTask()
    {
        balloonsClone = new List<BalloonButton>(balloons);

        activeLetter = letters[0];
        activeWord = words[wordsCount];

        foreach (var item in balloons)
        {
            item.btn.interactable = true;

            // Brings every balloon back to full opacity in 0.1 s, since correct balloons were
            // faded to zero when clicked.
            item.img.DOFade(1, 0.1f);
            item.letter.DOFade(1, 0.1f);
        }

        AssignWordsToBalloons();

        StartCoroutine(InitTask());
        wordsCount++;
    }

    void AssignWordsToBalloons()
    {
        // Fillers come from every word but the active one, picked with repeats allowed; words
        // needs at least two entries or the copy is empty.
        List<Word> copy = new List<Word>(words);
        copy.Remove(activeWord);

        foreach (var item in balloons)
        {
            var rand = Random.Range(0, copy.Count);

            item.name = copy[rand].name;
            item.letter.text = item.name;
            item.audioClip = copy[rand].clip;
        }

        // Correct balloons get the active word's text and clip over their filler's.
        foreach (var item in correctBalloons)
        {
            item.name = activeWord.name;
            item.letter.text = item.name;
            item.audioClip = activeWord.clip;
        }
    }

    /// <summary>
    /// Pairs a word's text with its clip.
    /// </summary>
    [System.Serializable]
    public class Word
    {
        public string name;
        public AudioClip clip;
    }
}
