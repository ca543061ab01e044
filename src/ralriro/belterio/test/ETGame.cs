/*
 * Runs a missing-letter quiz. Each question shows an icon looked up by its correct word, the word
 * with a blank, and its candidate letters shuffled onto the bubbles. A wrong pick bursts only that
 * bubble. The right pick disables all bubbles, hides the others and reveals the full word. Start
 * must build the sprite dictionary before StartGameQuestions runs, and NextQuestion pops from a
 * shuffled copy until the copy is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.test
{
	public class ETGame : MonoBehaviour
	{
		private Vector2 subWait = new Vector2(-500, 0);
		public List<IconName> icons;
		public ETBubble[] bubbles;
		public GameObject iconContainer;
		public Image icon;
		public TMPro.TextMeshProUGUI letters;
		public TMPro.TextMeshProUGUI correct;
		private List<Question> _questions;
		private Question _question;
		private Dictionary<string, Sprite> _sprites;

		private readonly List<Question> questions = new List<Question>
		{
			new Question
			{
				correct = "PAN",
				letters = new[] {"A", "E", "I"},
				letter = "A",
				missing = "P_N"
			},
			new Question
			{
				correct = "KEY",
				letters = new[] {"E", "O", "A"},
				letter = "E",
				missing = "K_Y"
			},
			new Question
			{
				correct = "POT",
				letters = new[] {"A", "E", "O"},
				letter = "O",
				missing = "P_T"
			}
		};

		private Vector3 subInitial;
		private Vector3 starInitial;

		private void Start()
		{
			for (int i = 0, c = bubbles.Length; i < c; i++)
			{
				bubbles[i].onSelected += OnBubbleSelected;
			}

			_sprites = new Dictionary<string, Sprite>();
			foreach (var icon in icons)
			{
				// Dictionary.Add throws if two icons share a name. The keys must match each
				// question's correct word for ShowQuestion's lookup to succeed.
				_sprites.Add(icon.name, icon.icon);
			}
		}

		public void StartGameQuestions()
		{
			_questions = new List<Question>(questions);
			_questions.Shuffle();
			NextQuestion();
		}

		public void NextQuestion()
		{
			// Once every question has been popped, calling this does nothing.
			if (_questions.Count > 0)
			{
				_question = _questions.PopFirstItem();
				ShowQuestion();
			}
		}

		public void ShowQuestion()
		{
			// This shuffles the question's own array in place, so the shared question data is
			// reordered. There must be no more bubbles than the three letters.
			_question.letters.Shuffle();
			iconContainer.gameObject.SetActive(true);
			icon.sprite = _sprites[_question.correct];
			letters.text = _question.missing;
			for (int i = 0, c = bubbles.Length; i < c; i++)
			{
				bubbles[i].SetText(_question.letters[i]);
			}
		}

		private void OnBubbleSelected(ETBubble bubble)
		{
			if (_question.letter == bubble.answer)
			{
				// Selection is disabled before the reveal so no other bubble can be picked during
				// it.
				DisableClicks();
				AnswerAnimation(bubble);
			}
			else
			{
				bubble.Burst(false);
			}
		}

		private void AnswerAnimation(ETBubble targetBubble)
		{
			for (int i = 0, c = bubbles.Length; i < c; i++)
			{
				if (bubbles[i] != targetBubble)
				{
					bubbles[i].Hide();
				}
			}

			targetBubble.Burst(true);

			correct.gameObject.SetActive(true);
			correct.text = targetBubble.answer;
			letters.text = _question.correct;
		}

		public void DisableClicks()
		{
			for (int i = 0, c = bubbles.Length; i < c; i++)
			{
				bubbles[i].Selectable(false);
			}
		}
	}
}
