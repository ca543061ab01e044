/*
 * Lets a UI element be dragged across a play area and reports which DropObject it is over. When a
 * drag begins, the element saves its start position, makes its graphics ignore raycasts and
 * highlights every DropObject. Each drag event moves the element and raises dragged for each
 * hovered drop. When the drag ends, the element undoes these changes, can tween back to its start,
 * and raises dragEnd with the drop it ended on, or null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DragObject : CustomButton, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// When true, OnEndDrag tweens the element back to initPos over 0.3 seconds, even if it ended
    /// over a drop.
    /// </summary>
    [SerializeField] bool goBacktoStartPosition = true;
    [SerializeField] bool playClipOnBeginDrag = true;
    public Action<DragObject> dragBegin;
    public Action<DragObject, DropObject> dragged;
    public Action<DragObject, DropObject> dragEnd;

    public Camera camera;
    public RectTransform playArea;

    private RectTransform rectTransform;
    public Vector3 initPos { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // set the init position.
        initPos = rectTransform.position;

        if (playClipOnBeginDrag)
            AudioManager.instance.PlaySpellingClip(audioClip);

        //disable raycast target.
        var graphics = GetComponentsInChildren<Graphic>();
        foreach (var graphic in graphics)
        {
            graphic.raycastTarget = false;
        }

        var dropObjects = FindObjectsOfType<DropObject>();
        foreach (var drop in dropObjects)
        {
            drop.isHighlighted = true;
        }

        //invoke drag begin.
        dragBegin?.Invoke(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // make slide movement
        Vector3 eventPosInWorld = new Vector3();
        // Projects the screen point onto the plane of playArea; if that fails, the element stays
        // put for this event.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(playArea, eventData.position, camera, out eventPosInWorld))
        {
            rectTransform.position = eventPosInWorld;
        }

        foreach (var hover in eventData.hovered)
        {
            var drop = hover.GetComponent<DropObject>();
            if (drop != null)
            {
                // invoke for each hovered drop object.
                dragged?.Invoke(this, drop);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //disable highlight.
        var dropObjects = FindObjectsOfType<DropObject>();
        foreach (var drop in dropObjects)
        {
            drop.isHighlighted = false;
        }

        //put the hovering object.
        DropObject hoveredDrop = null;
        // If several DropObjects are hovered, the last one in the list wins.
        foreach (var hover in eventData.hovered)
        {
            var drop = hover.GetComponent<DropObject>();
            if (drop != null)
            {
                hoveredDrop = drop;
            }
        }

        if (hoveredDrop != null)
        {
            hoveredDrop.anim.SetTrigger("Normal");
        }

        if (goBacktoStartPosition)
            rectTransform.DOMove(initPos, 0.3f);

        //able raycast target.
        var graphics = GetComponentsInChildren<Graphic>();
        foreach (var graphic in graphics)
        {
            graphic.raycastTarget = true;
        }

        //invoke end.
        dragEnd?.Invoke(this, hoveredDrop);
    }
}
