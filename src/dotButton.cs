/*
 * A dot in a connect-the-dots picture that reports drag start, drag movement and drag end through
 * static events, so one listener can follow a drag across all dots. During and at the end of a
 * drag, the reported dot is the one under the pointer, or null if there is none.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class dotButton : CustomButton, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int index { get; set; }
    public TextMeshProUGUI txt { get; set; }
    public ParticleSystem ps { get; set; }

    /// <summary>
    /// Being static, these events are shared by every dot; the dot passed with onBeginDrag is the
    /// one the drag began on.
    /// </summary>
    public static Action<dotButton> onBeginDrag, onDragged, onDragEnd;

    public static dotButton currentDot;

    public override void Awake()
    {
        base.Awake();
        txt = GetComponentInChildren<TextMeshProUGUI>();
        ps = GetComponentInChildren<ParticleSystem>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDrag?.Invoke(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        dotButton hoveredDot = null;
        // If several hovered objects carry a dotButton, the last one in the list wins.
        foreach (var go in eventData.hovered)
        {
            if (go.GetComponent<dotButton>() is dotButton db && db != null)
                hoveredDot = db;
        }

        onDragged?.Invoke(hoveredDot);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dotButton hoveredDot = null;
        foreach (var go in eventData.hovered)
        {
            if (go.GetComponent<dotButton>() is dotButton db && db != null)
                hoveredDot = db;
        }

        onDragEnd?.Invoke(hoveredDot);
    }
}
