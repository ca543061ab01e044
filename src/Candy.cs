using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One candy of the pile over the answers in Dig the Candy. While enabled, a press on it (a tap or
/// the start of a drag) digs it away: it stops catching the pointer at once, so the answer beneath
/// can be tapped, then shrinks and fades out and switches its object off.
/// </summary>
public class Candy : MonoBehaviour, IPointerDownHandler
{
    public Image img;

    const float digSeconds = 0.3f;

    public void OnPointerDown(PointerEventData eventData)
    {
        // The event system skips disabled behaviours; this keeps that rule for direct calls.
        if (!enabled) return;

        enabled = false;
        img.raycastTarget = false;
        img.DOFade(0, digSeconds);
        transform.DOScale(0, digSeconds).OnComplete(() => gameObject.SetActive(false));
    }
}
