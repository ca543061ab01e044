/*
 * Runs a connect-the-dots puzzle: correct dots are numbered 1 to N, and the player drags from the
 * current dot through the next one in order, leaving a fixed line behind each link. Drag input
 * arrives through static events on dotButton. OnBeginDrag starts a rubber-band line anchored on
 * the current dot, Update keeps its loose end on the pointer, and OnDragged locks it onto the
 * target dot once that dot is reached. currentDotIndex and targetDotIndex stay one apart and
 * advance together in GetNewTarget. Linking the last dot runs a timed completion sequence that
 * ends by calling UIUtilities.OnGameCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityEngine.UI.Extensions;

public class TreasureHuntFunctions : MonoBehaviour
{


    [SerializeField] List<dotButton> correctDots;
    [SerializeField] List<dotButton> wrongDots;
    [SerializeField] ParticleSystem starsRainPS;
    [SerializeField] ParticleSystem correctParticles;
    [SerializeField] ParticleSystem targetDotPS;

    [SerializeField] Camera camera;
    [SerializeField] GameObject pirate;
    [SerializeField] GameObject treasure;

    [SerializeField] UILineRenderer line;
   
   
    [SerializeField] GameObject gameScreen;
    [SerializeField] Image TreasureImage;
    [SerializeField] Image darkOverlay;
    [SerializeField] ParticleSystem completedPS;
    [SerializeField] AudioClip completedClip;

    /// <summary>
    /// Index of the dot a drag must start from; SetTask's first GetNewTarget call moves it from 0
    /// to 1, matching the first dot's assigned index.
    /// </summary>
    int currentDotIndex = 0;
    /// <summary>
    /// Also used by GetNewTarget as a zero-based list position before it is incremented, which
    /// picks the dot whose assigned index equals the new target.
    /// </summary>
    int targetDotIndex = 1;

    /// <summary>
    /// The line currently following the pointer, or null between links; it is not yet in
    /// connectedLines.
    /// </summary>
    UILineRenderer activeLine;
    /// <summary>
    /// Lines already fixed between two dots; they outlive the end of a drag because only activeLine
    /// is destroyed.
    /// </summary>
    List<UILineRenderer> connectedLines = new List<UILineRenderer>();

    Image armExcited;
    Image handExcited;
    Image handDefault;
    Image treasureOpened;
    Image treasureClosed;

    /// <summary>
    /// initialPS marks the first dot until a drag starts from it; dotPS marks the current target
    /// and is replaced on each link.
    /// </summary>
    ParticleSystem initialPS;
    ParticleSystem dotPS;

    private void Awake()
    {
        armExcited = pirate.transform.Find("arm-excited").GetComponent<Image>();
        handExcited = pirate.transform.Find("hand-excited").GetComponent<Image>();
        handDefault = pirate.transform.Find("hand-default").GetComponent<Image>();

        treasureClosed = treasure.transform.Find("treasure-closed").GetComponent<Image>();
        treasureOpened = treasure.transform.Find("treasure-opened").GetComponent<Image>();

    }

    private void Start()
    {
        SetTask();

        // These are static events, so the handlers are removed in OnDestroy to keep a destroyed
        // component from staying subscribed.
        dotButton.onBeginDrag += OnBeginDrag;
        dotButton.onDragged += OnDragged;
        dotButton.onDragEnd += OnDragEnd;

        treasureOpened.gameObject.SetActive(false);
        handExcited.gameObject.SetActive(false);
        armExcited.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        dotButton.onBeginDrag -= OnBeginDrag;
        dotButton.onDragged -= OnDragged;
        dotButton.onDragEnd -= OnDragEnd;
    }

    private void Update()
    {
        if (activeLine != null)
        {
            // Points[0] is the loose end and Points[1] the anchor set in SpawnNewLineOnDot;
            // SetAllDirty makes the renderer rebuild after the array is changed in place.
            activeLine.Points[0] = GetMousePosition();
            activeLine.SetAllDirty();
        }
    }

    public void OnGameBegin()
    {
        AudioManager.instance.SetThemeVolume(0.4f, 2);
    }

    private void OnBeginDrag(dotButton dot)
    {
        // A drag counts only from the dot that ends the chain so far; starting anywhere else
        // spawns no line, so Update and OnDragged ignore that drag.
        if (dot.index == currentDotIndex && correctDots.Contains(dot))
        {
            // Only a drag from the first dot has index 1, so the first-dot marker is stopped here
            // and nowhere else.
            if (dot.index == 1) initialPS.Stop();

            SpawnNewLineOnDot(dot);

            foreach (var item in correctDots)
                item.canBeHightlighted = true;

            foreach (var item in wrongDots)
                item.canBeHightlighted = true;

            SetActiveImages(true, false);
        }
    }

    private void OnDragged(dotButton hoveredDot)
    {
        // hoveredDot may be null when nothing is under the pointer, and the null-conditional then
        // makes the comparison false. Only a drag that began on the current dot has a line to
        // carry to the target.
        if (activeLine != null && hoveredDot?.index == targetDotIndex && correctDots.Contains(hoveredDot))
            OnTargetDotPassed(hoveredDot);
    }

    private void OnDragEnd(dotButton hoveredDot)
    {
        // Ends only the unfinished link; links already locked by OnTargetDotPassed survive because
        // activeLine was set to null when they were locked.
        DestroyActiveLine();

        foreach (var item in correctDots)
            item.canBeHightlighted = false;

        foreach (var item in wrongDots)
            item.canBeHightlighted = false;

        SetActiveImages(false, true);
    }

    private void OnTargetDotPassed(dotButton dot)
    {
        // Pins the loose end onto the reached dot and hands the line to connectedLines; clearing
        // activeLine keeps Update and DestroyActiveLine off it.
        connectedLines.Add(activeLine);
        activeLine.Points[0] = dot.transform.localPosition;
        activeLine.SetAllDirty();
        activeLine = null;

        AudioManager.instance.LoopRepetitiveSFX();

        UIUtilities.instance.SpawnParticles(correctParticles, dot.transform.position);

        dotPS.Stop();

        // Trace with three dots: passing index 2 makes current 2 and target 3 and marks the third
        // dot; passing index 3 finds no list position 3 to mark, makes current 3, and 3 >= Count
        // ends the game.
        GetNewTarget();
        SetActiveImages(true, false);

        if (currentDotIndex >= correctDots.Count)
        {
            StartCoroutine(OnGameCompleted());
        } 
        else
        {
            // The reached dot becomes the anchor of a fresh line, so the same drag can carry on to
            // the next dot.
            SpawnNewLineOnDot(dot);
        }
        
    }

    private void SetTask()
    {
        // Numbers follow list order, so correctDots must be ordered along the path; wrongDots are
        // never numbered and are excluded by the Contains checks.
        for (int i = 0; i < correctDots.Count; i++)
        {
            var item = correctDots[i];
            item.index = i + 1;
            item.txt.text = item.index.ToString();
        }

        // Needs at least one correct dot; the marker is parented to the game screen at the first
        // dot's position.
        initialPS = Instantiate(targetDotPS, correctDots[0].transform.position, Quaternion.identity, gameScreen.transform);
        initialPS.Play();

        GetNewTarget();
    }

    private void GetNewTarget()
    {
        if (targetDotIndex < correctDots.Count)
        {
            dotPS = Instantiate(targetDotPS, correctDots[targetDotIndex].transform.position, Quaternion.identity, gameScreen.transform);
            dotPS.Play();
        }
        currentDotIndex ++;
        targetDotIndex ++;
    }

    IEnumerator OnGameCompleted()
    {

        // The Animator is looked up from the treasure image upward through its parents.
        Animator shapePictureAnim = TreasureImage.GetComponentInParent<Animator>();

        foreach (var item in correctDots)
        {
            item.enabled = false;
        }

        treasureClosed.gameObject.SetActive(false);
        treasureOpened.gameObject.SetActive(true);

        // Timeline: 2 s with the open chest, 0.1 s after the overlay starts fading to half alpha,
        // 3.9 s of pop and particles, 0.1 s, then 0.5 s of pop-out and overlay fade back, about
        // 6.6 s before the victory call.
        yield return new WaitForSeconds(2);

        darkOverlay.DOFade(0.5f, 0.5f);

        yield return new WaitForSeconds(0.1f);

        AudioManager.instance.PlaySFXClip(completedClip);

        completedPS.Play();
        shapePictureAnim.Play("Pop");

        yield return new WaitForSeconds(3.9f);

        completedPS.Stop();

        yield return new WaitForSeconds(0.1f);

        shapePictureAnim.Play("Pop Out");
        darkOverlay.DOFade(0, 0.5f);

        yield return new WaitForSeconds(0.5f);

        UIUtilities.instance.OnGameCompleted();

    }

    // ---------------- LINES ----------------

    private void SpawnNewLineOnDot(dotButton dot)
    {
        activeLine = Instantiate(line, gameScreen.transform);
        // The copy goes right after the template line in sibling order, so it draws over the
        // template but under later siblings.
        activeLine.transform.SetSiblingIndex(line.transform.GetSiblingIndex() + 1);
        // Two points: index 1 is the fixed anchor on the dot, index 0 the end that Update moves
        // with the pointer.
        activeLine.Points = new Vector2[2];
        activeLine.Points[1] = dot.transform.localPosition;
    }

    private void DestroyActiveLine()
    {
        if (activeLine == null)
            return;

        Destroy(activeLine.gameObject);
    }
    
    private Vector2 GetMousePosition()
    {
        // Converts the screen pointer into the local space of the first RectTransform found on
        // this object or its children, through the given camera, so it can sit in Points beside
        // the dots' local positions.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponentInChildren<RectTransform>(), Input.mousePosition, camera, out Vector2 localPosition);

        return localPosition;
    }

    /// <summary>
    /// excited shows the excited arm and hand, start shows the default hand; drag begin and each
    /// link pass (true, false), drag end passes (false, true).
    /// </summary>
    void SetActiveImages(bool excited, bool start)
    {
        handDefault.gameObject.SetActive(start);

        handExcited.gameObject.SetActive(excited);
        armExcited.gameObject.SetActive(excited);
    }
    
}
