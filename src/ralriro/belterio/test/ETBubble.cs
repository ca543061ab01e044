/*
 * A selectable letter bubble. SetText shows the bubble with a letter and enables its button. A
 * click reports the bubble through onSelected and then disables the button, so the bubble cannot
 * be picked twice. Burst and Hide both hide the container; Burst also disables selection.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.test
{
	public class ETBubble : MonoBehaviour
	{
		public Action<ETBubble> onSelected;

		public GameObject bubbleContainer;
		public TextMeshProUGUI letters;
		public Button selectBubble;

		private string _text;
		public string answer => _text;

		private void Start()
		{
			selectBubble.onClick.AddListener(OnSelect);
		}

		private void OnSelect()
		{
			onSelected?.Invoke(this);
			Selectable(false);
		}

		public void SetText(string text)
		{
			_text = text;
			letters.text = _text;
			bubbleContainer.gameObject.SetActive(true);
			Selectable(true);
		}

		public void Burst(bool win)
		{
			bubbleContainer.gameObject.SetActive(false);
			Selectable(false);
		}

		public void Hide()
		{
			bubbleContainer.gameObject.SetActive(false);
		}

		public void Selectable(bool value)
		{
			selectBubble.gameObject.SetActive(value);
		}
	}
}
