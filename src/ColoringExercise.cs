/*
 * Runs a colouring step. The player picks a colour from a board of buttons, then taps each
 * DropObject found in the scene to paint it, and when none are left unpainted the game is reported
 * complete. InstantiateColoringPart must be called first: it gathers the DropObjects, wires the
 * click handlers and starts the intro coroutine. Both click handlers share the selected colour
 * through currentColor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ColoringExercise : MonoBehaviour
{
    [SerializeField] Animator colorBoardAnim;
    [SerializeField] List<CustomButton> colorButtons;

    [SerializeField] ParticleSystem magicPS;
    [SerializeField] Rainbow rainbow;

    /// <summary>
    /// Pieces still waiting for paint; each successful tap removes one, and when the count reaches
    /// zero the exercise ends.
    /// </summary>
    List<DropObject> uncoloredObjects;
    CustomButton currentColor;

    public void InstantiateColoringPart()
    {
        uncoloredObjects = FindObjectsOfType<DropObject>().ToList();

        foreach (var color in colorButtons)
        {
            // Each foreach iteration has its own 'color' variable, so each lambda captures its own
            // button.
            color.btn.onClick.AddListener(() => OnColorButtonClicked(color));
        }

        foreach (var dropObject in uncoloredObjects)
        {
            dropObject.btn.onClick.AddListener(() => OnDropObjectButtonClicked(dropObject.btn));
            dropObject.btn.interactable = true;
        }

        StartCoroutine(PlayColoringPart());
    }

    void OnColorButtonClicked(CustomButton clickedColor)
    {
        AudioManager.instance.PlayClickSFX();
        // Only one colour stays selected. The previous one is scaled back and made clickable
        // again, and the chosen one is disabled so it can't be picked twice.
        if (currentColor != null)
        {
            currentColor.anim.SetBool("RunScale", false); //Makes button go back to original scale;
            currentColor.btn.interactable = true;
        }

        currentColor = clickedColor;
        clickedColor.anim.SetBool("RunScale", true);
        clickedColor.btn.interactable = false;
    }

    void OnDropObjectButtonClicked(UnityEngine.UI.Button btn)
    {
        // A tap before any colour is picked has nothing to paint with.
        if (currentColor == null) return;
        btn.image.color = currentColor.img.color;
        UIUtilities.instance.SpawnParticles(magicPS, btn.transform.position);
        AudioManager.instance.PlayCorrectSFX();
        TutorialManager.instance.EnterIdle();
        // Removing a piece that was already removed does nothing, so repainting a piece doesn't
        // count it twice.
        uncoloredObjects.Remove(btn.GetComponentInParent<DropObject>());

        if (uncoloredObjects.Count == 0)
        {
            // The scene is searched again because uncoloredObjects is now empty, and every piece
            // must be locked.
            foreach (var o in FindObjectsOfType<DropObject>().ToList())
            {
                o.btn.interactable = false;
            }
            StartCoroutine(OnColoringPartCompleted());
        }
    }

    IEnumerator PlayColoringPart()
    {
        // The rainbow intro is optional; without one, the colour board enters immediately.
        if (rainbow != null)
        {
            yield return new WaitForSeconds(2);
            rainbow.SpawnRainbow(3);
            yield return new WaitForSeconds(3);
        }

        colorBoardAnim.Play("Enter From Right");

        yield return new WaitForSeconds(1.5f);

        // Buttons pop one after another, 0.1 s apart, so with five buttons the last one pops 0.4 s
        // after the first.
        for (int i = 0; i < colorButtons.Count; i++)
        {
            colorButtons[i].anim.Play("Pop");
            yield return new WaitForSeconds(0.1f);
        }

        TutorialManager.instance.MoveToNextSequence(1);
        TutorialManager.instance.RunTutorial(10f, true);
    }

    IEnumerator OnColoringPartCompleted()
    {
        yield return new WaitForSeconds(0.5f);

        foreach (var item in colorButtons)
        {
            item.btn.interactable = false;
        }

        yield return new WaitForSeconds(1.5f);
        UIUtilities.instance.OnGameCompleted();
    }


}
