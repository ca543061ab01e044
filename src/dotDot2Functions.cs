/*
 * Extends the connect-the-dots game with a colouring stage. Once a picture's dots are joined, the
 * picture fades in, a colour board slides in, and the player picks a colour and taps the picture
 * to fill it. SetTask flips isLetter and wires the fill button; OnTaskCompleted plays the reveal
 * and then starts SetColoringPart. A fill tap runs OnColoringTaskCompleted, which removes the task
 * and either ends the game or slides the board out and calls SetTask for the next one. The chosen
 * colour stays in currentColor from one task to the next.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A very large order value makes this script's Start run after scripts with lower execution order.
/// </summary>
[DefaultExecutionOrder(1000000)]
public class dotDot2Functions : dotDotFunctions
{
    [SerializeField] List<CustomButton> colorButtons;
    [SerializeField] Animator colorBoardAnim;
    [SerializeField] AudioClip completedClip;
    [SerializeField] ParticleSystem magicPS;

    Button spriteFillButton;
    CustomButton currentColor;
    Animator objectAnim;



    protected override void Start()
    {
        base.Start();
        foreach (var color in colorButtons)
        {
            color.btn.onClick.AddListener(() => OnColorButtonClicked(color));
        }
        TutorialManager.instance.EnterIdle();
    }

    void OnTaskButtonClicked(Button btn)
    {
        // A tap before any colour is picked has nothing to fill with.
        if (currentColor == null) return;
        btn.image.color = currentColor.img.color;
        UIUtilities.instance.SpawnParticles(magicPS, btn.transform.position);
        AudioManager.instance.PlayCorrectSFX();
        StartCoroutine(OnColoringTaskCompleted(1f));
        TutorialManager.instance.EnterIdle();
    }

    void OnColorButtonClicked(CustomButton clickedColor)
    {
        AudioManager.instance.PlayClickSFX();
        if (currentColor != null)
        {
            currentColor.anim.SetBool("RunScale", false); //Makes button go back to original scale;
            currentColor.btn.interactable = true;
        }

        currentColor = clickedColor;
        clickedColor.anim.SetBool("RunScale", true);
        clickedColor.btn.interactable = false;



        currentColor = clickedColor;
        clickedColor.anim.SetBool("RunScale", true);
        clickedColor.btn.interactable = false;
    }

    protected override void SetTask()
    {
        // isLetter is flipped before the base setup, so each call alternates its value.
        isLetter = !isLetter;
        base.SetTask();

        objectAnim = currentTask.GetComponentInChildren<Animator>();

        spriteFillButton = currentTask.spriteFill.GetComponent<Button>();
        spriteFillButton.onClick.AddListener(() => OnTaskButtonClicked(spriteFillButton));
        // The fill stays locked until SetColoringPart enables it, after the board has entered.
        spriteFillButton.interactable = false;
    }

    protected override IEnumerator OnTaskCompleted(float fadeTimer)
    {
        // The 4.5 s pause covers the 0.5 + 0.5 + 0.5 + 1.5 + 1 = 4 s of waits below.
        UIUtilities.instance.PauseInteraction(4.5f);

        AudioManager.instance.PlaySFXClip(completedClip);

        starsRainPS.Play();

        foreach (var line in connectedLines)
        {
            line.gameObject.SetActive(false);
        }

        // Fade animations
        currentTask.spriteLine.DOFade(0, fadeTimer);

        foreach (var dot in dots)
        {
            dot.img.DOFade(0, fadeTimer);
        }

        foreach (var dot in dots)
        {
            dot.txt.DOFade(0, fadeTimer);
        }

        currentTask.spriteColored.DOFade(1, fadeTimer);
        currentTask.spriteFill.DOFade(1, fadeTimer);

        // Steps are staggered by 0.5 s: first the picture fills, then the background, then the
        // word pops.
        yield return new WaitForSeconds(0.5f);

        currentTask.backgroundColored.DOFade(1, fadeTimer);

        yield return new WaitForSeconds(0.5f);

        currentTask.textAnimator.Play("Pop");

        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySpellingClip(currentTask.wordClip);

        yield return new WaitForSeconds(1.5f);
        starsRainPS.Stop();

        currentTask.textAnimator.Play("Pop Out");

        yield return new WaitForSeconds(1f);

        StartCoroutine(SetColoringPart());
    }

    IEnumerator SetColoringPart()
    {
        colorBoardAnim.Play("Enter From Right");
        objectAnim.Play("Move Right");


        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < colorButtons.Count; i++)
        {
            colorButtons[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }

        TutorialManager.instance.RunTutorial(10f, true);
        foreach (var b in colorButtons)
        {
            b.btn.interactable = true;
        }

        spriteFillButton.interactable = true;
    }

    IEnumerator OnColoringTaskCompleted(float fadeTimer)
    {
        // Locks every colour button and the fill at once, so another tap can't start this
        // coroutine a second time.
        foreach (var item in colorButtons)
        {
            item.btn.interactable = false;
        }
        spriteFillButton.interactable = false;

        if (rainbow != null)
        {
            yield return new WaitForSeconds(2);
            rainbow.SpawnRainbow(3);
            yield return new WaitForSeconds(3);
        }

        tasks.Remove(currentTask);
        dots.Clear();
        if (tasks.Count == 0)
        {
            yield return new WaitForSeconds(1.5f);
            UIUtilities.instance.OnGameCompleted();
        }
        else
        {
            colorBoardAnim.Play("Exit From Right");
            objectAnim.Play("Move Left");

            yield return new WaitForSeconds(1.5f);

            for (int i = 0; i < colorButtons.Count; i++)
            {
                // Clears the selected colour's enlarged state before the buttons pop out, so it
                // doesn't come back scaled up.
                if (colorButtons[i].anim.GetBool("RunScale"))
                {
                    colorButtons[i].anim.SetBool("RunScale", false);
                }

                colorButtons[i].anim.Play("Pop Out");
                yield return new WaitForSeconds(0.1f);
            }

            // Fades out the coloured layers before the task object is hidden.
            currentTask.spriteColored.DOFade(0, fadeTimer);
            currentTask.spriteFill.DOFade(0, fadeTimer);
            currentTask.backgroundColored.DOFade(0, fadeTimer);

            yield return new WaitForSeconds(2f);


            // The finished picture goes, so its dots take no more drags.
            currentTask.gameObject.SetActive(false);
            SetTask();
        }
    }


}
