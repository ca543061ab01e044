/*
 * Adds press and release callbacks to the Button on the same GameObject. They fire on pointer down
 * and pointer up, but only while the button is interactable, which lets other code track a held
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Button btn;
    
    public Action OnPress
    {
        get;
        set;
    }

    public Action OnRelease
    {
        get;
        set;
    }

    private void Awake()
    {
        btn = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            OnPress?.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            OnRelease?.Invoke();
        }
    }
}
