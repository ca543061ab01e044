/*
 * Start button that hides itself, shows the game screen and the ETGame object, and begins a
 * freshly shuffled question round.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.test
{
	public class ETMain : MonoBehaviour
	{
		public Button startGame;
		public RectTransform gameScreen;
		public ETGame game;

		private void Start()
		{
			startGame.onClick.AddListener(OnStartGame);
		}

		private void OnStartGame()
		{
			gameScreen.gameObject.SetActive(true);
			startGame.gameObject.SetActive(false);
			game.gameObject.SetActive(true);
			game.StartGameQuestions();
		}
	}
}
