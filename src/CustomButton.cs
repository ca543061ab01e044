/*
 * Wraps a child UI Button with hover highlighting, an optional click sound and answer animations,
 * all driven by an Animator on the same object. Awake finds the Button, Image and Animator that
 * this class and its subclasses rely on.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] bool playSoundWhenClicked = true;

    public Button btn { get; set; }
    public Image img { get; set; }
    public Animator anim { get; set; }

    public bool canBeHightlighted = true;
    [HideInInspector] public bool isHighlighted;
    public AudioClip audioClip;

    public virtual void Awake()
    {
        anim = GetComponent<Animator>();
        btn = GetComponentInChildren<Button>();
        // The first child must carry the Image; colouring exercises copy its colour onto painted
        // objects.
        img = transform.GetChild(0).GetComponent<Image>();
        btn.onClick.AddListener(() => OnClicked());
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // Disabled buttons ignore hover so their current animation state is not overridden.
        if (!btn.interactable) return;

        if (canBeHightlighted)
        {
            anim.SetTrigger("Highlighted");
            isHighlighted = true;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (!btn.interactable) return;

        // Resets to Normal only if this button set the highlight, so an exit without a matching
        // enter fires no trigger.
        if (canBeHightlighted && isHighlighted)
        {
            anim.SetTrigger("Normal");
        }
        isHighlighted = false;
    }

 
    void OnClicked()
    {
        if (!btn.interactable) return;

        if (audioClip != null && playSoundWhenClicked)
        {
            AudioManager.instance.PlaySpellingClip(audioClip);
        }
    }


    public virtual void OnSelect(BaseEventData eventData)
    {
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
    }

    public void PlayCorrectAnswerAnim()
    {
        anim.SetTrigger("CorrectAnswer");
        // A correct answer also locks the button so it can't be answered again.
        btn.interactable = false;
    }

    public void PlayWrongAnswerAnim()
    {
        anim.SetTrigger("WrongAnswer");
    }

}
