/*
 * Self-fading popup. Show fills in the title, text and icon, records itself as current, raises
 * onShowBegin and starts a single fade coroutine. The coroutine fades in over fadeTime, waits
 * while the popup is persistent, holds for stayTime, fades out, and then calls DestroyInstantly.
 * DestroyInstantly raises onShowEnd, clears current and destroys the object.
 */
using ralriro.belterio.db;
using ralriro.belterio.interactions;
using ralriro.belterio.managers;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
	public class FloatingPopup : MonoBehaviour
	{
		public event Action onShowBegin;
		public event Action onShowEnd;

		[SerializeField] TextMeshProUGUI Title;
		[SerializeField] TextMeshProUGUI Text;
		[SerializeField] Image Background;
		[SerializeField] Image Icon;
		[SerializeField] float fadeTime;
		[SerializeField] float stayTime;
		[SerializeField] bool isPersistent;
		[SerializeField] SoundType sound;

		bool fadeStarted;
		public static FloatingPopup current;
		public static Action ProceedQueue;

		/// <summary>
		/// When set, OnEnable does not start the fade, so the fade waits for Show.
		/// </summary>
		public static bool dontWasteTime;

		public virtual void Show(string title, string description, Sprite icon = null)
		{

			if (Title)
				Title.text = title;

			if (Text)
				Text.text = description;

			if (Icon != null && icon != null)
			{
				Icon.sprite = icon;
			}
			else if (Icon != null)
			{
				// If no new sprite is passed, the icon image is hidden.
				Icon.enabled = false;
			}

			current = this;

			onShowBegin?.Invoke();
			if (!fadeStarted)
				StartCoroutine(FadeAfterTime());


			if (sound != SoundType.None)
			{
				SoundManager.instance.PlaySound(sound);
			}
		}

		void OnEnable()
		{
			if (!fadeStarted && !dontWasteTime)
				StartCoroutine(FadeAfterTime());
		}

		public void DisableIsPersistent()
		{
			if (isPersistent)
				isPersistent = false;
		}

		public void DestroyInstantly()
		{
			StopAllCoroutines();
			current = null;
			onShowEnd?.Invoke();
			Destroy(gameObject);
		}

		IEnumerator FadeAfterTime()
		{
			// This is set synchronously when StartCoroutine runs, so a later Show or OnEnable sees
			// it and does not start a second fade.
			fadeStarted = true;
			SetAlpha(0);
			var t = 0f;
			while (t < fadeTime)
			{
				t += Time.deltaTime;
				SetAlpha(t / fadeTime);
				yield return null;
			}

			// A persistent popup stays until DisableIsPersistent is called or the options menu
			// opens.
			while (isPersistent)
			{
				if (OptionsUI.instance.isOpen)
				{
					isPersistent = false;
				}

				yield return null;
			}

			yield return new WaitForSeconds(stayTime);

			// t starts from where the fade-in stopped, at or just above fadeTime, so fading out
			// takes about fadeTime as well. For example, with fadeTime 0.5 the alpha falls from
			// about 1 to 0 over roughly half a second.
			while (t > 0)
			{
				t -= Time.deltaTime;
				SetAlpha(t / fadeTime);
				yield return null;
			}

			DestroyInstantly();
		}

		private void SetAlpha(float a)
		{
			if (Title)
				Title.color = new Color(Title.color.r, Title.color.g, Title.color.b, a);

			// Title is optional, but Text and Background are used without a check and must be
			// assigned.
			Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, a);
			Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, a);

		}
	}
}
