/*
 * Runs the lab matching game. Each draggable bottle gets a shuffled answer, and the drop target at
 * the same index gets that question's prompt. While a bottle is dragged over an incomplete target,
 * the target shakes. When a bottle is released on a target whose answer equals the bottle's text,
 * the target fills and the bottle locks; any other release raises a wrong answer and shows
 * particles. Once the correct count reaches the bottle count, onFinish fires one second later.
 */
using System.Collections.Generic;
using DG.Tweening;
using ralriro.belterio.generic;
using TMPro;
using UnityEngine;

namespace ralriro.belterio.lab
{
	public class LabGame : GameBase
	{
		public DragBottle[] bottles;
		public DropBottle[] dropsTargets;
		public RectTransform wrongParticles;
		private List<Question> _questions;
		private Question _question;
		private int _correct;

		private readonly List<Question> questions = new List<Question>
		{
			new Question
			{
				prompt = "Animal",
				answer = "Duck"
			},
			new Question
			{
				prompt = "Food",
				answer = "Cake"
			},
			new Question
			{
				prompt = "Family",
				answer = "Dad"
			},
			new Question
			{
				prompt = "Town",
				answer = "House",
			}
		};

		private void Start()
		{
			foreach (var bottle in bottles)
			{
				bottle.dragged += OnDragged;
				bottle.dragEnd += OnDragEnd;
			}
		}

		private void OnDragged(DropBottle bottle)
		{
			if (bottle.complete == false)
			{
				bottle.AnimateText();
			}
		}

		private void OnDragEnd(DragBottle dragBottle, DropBottle bottle)
		{
			if (bottle != null)
			{
				// A null target means the bottle was not released over a drop target, so it falls
				// through to the wrong-answer path.
				if (dragBottle.answer.text == bottle.answer)
				{
					bottle.AnimateFill();
					dragBottle.SetDraggable(false);

					onAnswer?.Invoke(true);
					
					_correct++;
					if (_correct >= bottles.Length)
					{
						// The one-second delay lets the last fill animation play before the game
						// reports that it has finished.
						DOVirtual.DelayedCall(1f, () => { onFinish?.Invoke(); }, false);
					}
					
					return;
				}
			}

			
			onAnswer?.Invoke(false);
			
			wrongParticles.gameObject.SetActive(true);
			DOVirtual.DelayedCall(1f, () => { wrongParticles.gameObject.SetActive(false); }, false);
			// The particles are moved to wherever the dragged bottle was released.
			wrongParticles.position = dragBottle.transform.position;
		}

		public override void StartGameQuestions()
		{
			_correct = 0;
			// Copying the list keeps the source order intact between rounds. Because _questions[i]
			// is read for each bottle, there can be at most four bottles, and dropsTargets must be
			// at least as long as bottles.
			_questions = new List<Question>(questions);
			_questions.Shuffle();
			var c = bottles.Length;
			for (var i = 0; i < c; i++)
			{
				bottles[i].Setup(_questions[i].answer);
				dropsTargets[i].Setup(_questions[i].prompt, _questions[i].answer);
			}
		}

		public override void DisableClicks()
		{
			var c = bottles.Length;
			for (var i = 0; i < c; i++)
			{
				bottles[i].SetDraggable(false);
			}
		}
	}
}
