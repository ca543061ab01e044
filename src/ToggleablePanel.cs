/*
 * Fades the first CanvasGroup in its children in or out by coroutine, sampling a curve over
 * unscaled time so fades also run while the game is paused. Raycasts and interaction stay on only
 * while alpha is above zero. Awake applies the hideOnStart state at once, and subclasses can react
 * in OnFadeCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ToggleablePanel : MonoBehaviour
{
	[SerializeField] private bool                 hideOnStart = false;
	
	[SerializeField] private float showTime;
	[SerializeField] private float hideTime;
	[SerializeField] private AnimationCurve showCurve;
	[SerializeField] private AnimationCurve hideCurve;
	
	
	private   CanvasGroup _canvasGroup;

	public bool IsFullyVisible => _canvasGroup.alpha == 1.0f;
	
	protected virtual void Awake()
	{
		_canvasGroup = GetComponentInChildren<CanvasGroup>(true);
		
		_canvasGroup.gameObject.SetActive(!hideOnStart);
		_canvasGroup.alpha = hideOnStart ? 0.0f : 1.0f;
		_canvasGroup.blocksRaycasts = !hideOnStart;
		_canvasGroup.interactable   = !hideOnStart;
	}

	public void Show()
	{
		_canvasGroup.gameObject.SetActive(true);
		StartCoroutine(BeginFade(showTime, showCurve));
	}

	public void Hide()
	{
		StartCoroutine(BeginFade(hideTime, hideCurve));
	}

	IEnumerator BeginFade(float totalTime, AnimationCurve curve)
	{
		float t = 0;
		
		while (t < totalTime)
		{
			// On the last frame t can pass totalTime, so the curve may be sampled slightly past 1.
			t += Time.unscaledDeltaTime;
			
			_canvasGroup.alpha = curve.Evaluate(t / totalTime);
			_canvasGroup.blocksRaycasts = _canvasGroup.alpha > 0.0f;
			_canvasGroup.interactable   = _canvasGroup.alpha > 0.0f;

			yield return null;
		}
		
		OnFadeCompleted();
	}

	protected virtual void OnFadeCompleted()
	{
		
	}
}
