/*
 * Shows the end-of-exercise panel through a static instance. VictoryPopUp writes the token
 * message, plays the pop-up, confetti and sound, reveals the stars one by one, scales each into
 * place with a poof, and starts an endless twinkle loop. Restart and ExitExercise call the scene
 * loader or the location manager, then record the result with SetChallengingExercise. That method
 * sets the rating from the mistake count and adds the exercise's tokens to
 * ServerSimulator.tokenAmount only when no mistake was made.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ralriro.belterio.managers;
using TMPro;
using UnityEngine;

public class VictoryPanel : MonoBehaviour
{
    [SerializeField] private List<GameObject> stars;
    [SerializeField] private List<ParticleSystem> directionalConfettiParticles;
    [SerializeField] private ParticleSystem confettiParticles;
    [SerializeField] private ParticleSystem starPoofParticles;
    [SerializeField] private ParticleSystem glowParticles;
    [SerializeField] private Animator VictoryAnim;

    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip SpawnClip;
    [SerializeField] private AudioClip starPoofClip;
    [SerializeField] private AudioClip starPlaceClip;
    [SerializeField] private AudioClip confettiDirrectionalClip;

    [SerializeField] private TextMeshProUGUI challengingExerciseText;
    [SerializeField] private CustomButton restartButton;
    [SerializeField] private CustomButton exitButton;

    public static VictoryPanel instance;

    /// <summary>
    /// Only the first panel becomes instance; the stars and the token text stay hidden until the
    /// animations show them.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        foreach (GameObject star in stars)
        {
            star.SetActive(false);
        }
        challengingExerciseText.gameObject.SetActive(false);
    }

    private void SetChallengingExercise()
    {
        // The rating is reset to 0 first, so it is also set when no ChallengingExercisePanel
        // exists.
        Singleton<ExerciseManager>.instance.data.currentExerciseRating = 0;

        if (ChallengingExercisePanel.instance == null)
        {
            return;
        }

        if (!ChallengingExercisePanel.instance.hasMistake)
        {
            ServerSimulator.tokenAmount += ChallengingExercisePanel.instance.tokenAmount;
        }
        Singleton<ExerciseManager>.instance.data.currentExerciseRating = ChallengingExercisePanel.instance.mistakesAmount;
    }

    private void UpdateVictoryPanelChallengingText()
    {
        if (ChallengingExercisePanel.instance == null)
        {
            return;
        }

        // Tokens are promised only when hasMistake is false, the same rule SetChallengingExercise
        // uses to award them.
        if (ChallengingExercisePanel.instance.hasMistake)
        {
            challengingExerciseText.gameObject.SetActive(true);
            challengingExerciseText.text = "Only a few mistakes! \n Play again to win tokens!";
        }
        else
        {
            challengingExerciseText.gameObject.SetActive(true);
            challengingExerciseText.text = "You won " + ChallengingExercisePanel.instance.tokenAmount + " tokens!";
        }
    }

    /// <summary>
    /// After 1.5 seconds the stars appear 0.5 seconds apart, and each star scales in 2 seconds
    /// after its wait. With three stars, the last one scales at 1.5 + 3 × 0.5 + 2 = 5 seconds.
    /// </summary>
    private IEnumerator PlayPanelAnimations()
    {
        yield return new WaitForSeconds(1.5f);

        foreach (GameObject star in stars)
        {
            star.SetActive(true);
            star.GetComponentInChildren<ParticleSystem>().Play();
            source.PlayOneShot(starPoofClip);

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(PlayStarScale(star));
        }

        StartCoroutine(PlayStarTwinkleLoop());
    }

    /// <summary>
    /// Runs once per star, so the button pop and the 2 second lock repeat for each star; the
    /// buttons stay usable only after the last star's lock ends.
    /// </summary>
    private IEnumerator PlayStarScale(GameObject star)
    {
        yield return new WaitForSeconds(2f);
        star.transform.DOScale(1, 0.2f);

        yield return new WaitForSeconds(0.1f);
        UIUtilities.instance.SpawnParticles(starPoofParticles, star.transform.position);
        source.PlayOneShot(starPlaceClip);

        restartButton.btn.interactable = false;
        exitButton.btn.interactable = false;
        restartButton.anim.Play("Restart Button Pop");
        exitButton.anim.Play("Restart Button Pop");

        yield return new WaitForSeconds(2f);
        restartButton.btn.interactable = true;
        exitButton.btn.interactable = true;

        glowParticles.Play();
    }

    /// <summary>
    /// Loops until the object stops its coroutines. The first pause is 3–8 seconds and later pauses
    /// are 3–7 seconds; each pass then tilts every star to z -7 and back, 0.2 seconds apart.
    /// </summary>
    private IEnumerator PlayStarTwinkleLoop()
    {
        Vector3 midValue = new Vector3(0, 0, -7);
        float rand = Random.Range(3f, 8f);

        while (true)
        {
            yield return new WaitForSeconds(rand);

            foreach (GameObject star in stars)
            {
                star.transform.DORotate(midValue, 0.2f).OnComplete(() =>
                {
                    star.transform.DORotate(Vector3.zero, 0.3f);
                });

                yield return new WaitForSeconds(0.2f);
            }
            rand = Random.Range(3f, 7f);
        }
    }

    public void VictoryPopUp()
    {
        if (TutorialManager.instance != null)
        {
            TutorialManager.instance.DisableTutorial();
        }

        UpdateVictoryPanelChallengingText();
        VictoryAnim.Play("Pop Up");
        confettiParticles.Play();
        source.PlayOneShot(SpawnClip);
        StartCoroutine(PlayPanelAnimations());
    }

    public void Restart()
    {
        ExerciseSceneLoader.ReloadScene();
        SetChallengingExercise();
    }

    public void ExitExercise()
    {
        LocationManager.TransitFromExercise();
        SetChallengingExercise();
    }

    public void PlayDirectionalConfetti()
    {
        foreach (ParticleSystem ps in directionalConfettiParticles)
        {
            ps.Play();
        }

        source.PlayOneShot(confettiDirrectionalClip);
    }
}
