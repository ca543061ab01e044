/*
 * Runs a stationary version of the balloon game: the balloons never move, and a round ends once
 * every balloon whose letter matches the active letter has been tapped. SetTask collects the
 * correct balloons, pops the letter, triggers each balloon's hello animation and enables the
 * balloons. OnBalloonClicked disables each correct balloon as it is tapped and starts
 * OnTaskCompleted when none are left. That coroutine plays the goodbye animation and a rainbow,
 * then ends the game or activates the next letter and runs SetTask again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpAndAwayFunctionsOld : MonoBehaviour
{
    [SerializeField] private List<ParticleSystem> inactiveParticles;
    [SerializeField] private List<BalloonButton> balloons;
    [SerializeField] private List<CustomButton> letters;
    [SerializeField] private ParticleSystem correctAnswerPS;
    [SerializeField] private Rainbow rainbow;

    private CustomButton activeLetter;
    private List<BalloonButton> correctBalloons = new List<BalloonButton>();
    public static int idleBalloons;

    void Start()
    {
        activeLetter = letters[0];

        foreach (CustomButton letter in letters)
        {
            letter.gameObject.SetActive(false);
        }

        // Only the first letter is shown at start; OnTaskCompleted shows each later letter when it
        // becomes active.
        if(letters.Count > 0)
        {
            activeLetter.gameObject.SetActive(true);
        }

        foreach (BalloonButton balloon in balloons)
        {
            balloon.btn.onClick.AddListener(() => {OnBalloonClicked(balloon);});
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.5f, 2f);
        UIUtilities.instance.PauseInteraction(5f);

        foreach(ParticleSystem ps in inactiveParticles)
        {
            ps.Play();
        }
        StartCoroutine(SetTask());
    }

    private void OnBalloonClicked(BalloonButton balloon)
    {
        // Membership decides correctness, and a tapped balloon is removed and disabled, so it
        // can't count twice.
        if (correctBalloons.Contains(balloon))
        {
            balloon.btn.interactable = false;
            AudioManager.instance.PlayCorrectSFX();
            UIUtilities.instance.SpawnParticles(correctAnswerPS, balloon.letter.transform.position);
            correctBalloons.Remove(balloon);

            if (correctBalloons.Count == 0)
            {
                // The 15 second lock spans OnTaskCompleted's 2, 6 and 1.5 second waits plus the
                // next SetTask's 1.5 second intro.
                UIUtilities.instance.PauseInteraction(15f);
                StartCoroutine(OnTaskCompleted());
            }

        }
        else
        {
            balloon.PlayWrongAnswerAnim();
            AudioManager.instance.PlayWrongSFX();
        }
    }

    private IEnumerator SetTask()
    {
        // Adds to the list without clearing it; it is empty by now because each entry was removed
        // when its balloon was tapped.
        foreach (BalloonButton balloon in balloons)
        {
            if (activeLetter.name.Contains(balloon.letter.name))
            {
                correctBalloons.Add(balloon);
            }
        }

        yield return new WaitForSeconds(0.5f);
        activeLetter.anim.Play("Pop");

        yield return new WaitForSeconds(1f);

        foreach (BalloonButton balloon in balloons)
        {
            balloon.anim.SetTrigger("TransitToHello");
        }

        AudioManager.instance.PlaySpellingClip(activeLetter.audioClip);

        foreach (BalloonButton balloon in balloons)
        {
            balloon.btn.interactable = true;
        }
    }

    private IEnumerator OnTaskCompleted()
    {
        yield return new WaitForSeconds(2f);

        foreach (BalloonButton balloon in balloons)
        {
            balloon.anim.SetTrigger("TransitToGoodbye");
        }

        rainbow.SpawnRainbow(6);

        yield return new WaitForSeconds(6);

        if(letters.Count == 1)
        {
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            activeLetter.anim.Play("Pop Out");

            letters.Remove(activeLetter);
            // After the removal, letters[0] is the next letter; it has to be activated because
            // Start hid every letter except the first.
            activeLetter = letters[0];
            activeLetter.gameObject.SetActive(true);

            yield return new WaitForSeconds(1.5f);
            StartCoroutine(SetTask());
        }
    }
}
