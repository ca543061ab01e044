/*
 * Base for TextMeshPro link clicks: each pointer click finds the link under the pointer and calls
 * OnAnchorClicked only when its index equals anchorIndex.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TMP_Text))]
public abstract class TMPTextAnchorHandler : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	protected int anchorIndex;

	protected TMP_Text text;
		
	private void Awake()
	{
		text = GetComponent<TMP_Text>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		var linkIndex = TMP_TextUtilities.FindIntersectingLink(text, eventData.position, null);
		if(linkIndex != anchorIndex)
			return;
		
		OnAnchorClicked();
	}

	protected abstract void OnAnchorClicked();
}
