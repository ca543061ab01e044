/*
 * Wires the classroom menu buttons to load one of three mini-game scenes additively and to unload
 * it again. OnStartGame stores the scene name in _lastScene, hides the level and mini-game menu,
 * and runs the loading coroutine. OnExitGame unloads that same scene, restores the menu, and
 * returns the camera through BotWave. Awake publishes the instance through the static game field.
 */
using System.Collections;
using ralriro.belterio.ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ralriro.belterio.classroom
{
	public class Main3DControl : MonoBehaviour
	{
		public static Main3DControl game;
		private const string FunLab = "FunLab";
		private const string Multi2Game = "Multi2Game";
		private const string PetBots = "PetBots";
		
		public Button quit;
		public Button petGame;
		public Button labGame;
		public Button multiGame;

		public Button quitMini;
		public GameObject loading;
		public GameObject level;
		public GameObject miniGames;
		public BotWave botWave;
		private string _lastScene;

		private void Awake()
		{
			quit.onClick.AddListener(Application.Quit);
			petGame.onClick.AddListener(() => { OnStartGame(PetBots); });
			labGame.onClick.AddListener(() => { OnStartGame(FunLab); });
			multiGame.onClick.AddListener(() => { OnStartGame(Multi2Game); });

			quitMini.onClick.AddListener(OnExitGame);
			// The mini-game quit button starts hidden and only appears when HideShowQuitMini(true)
			// is called.
			quitMini.gameObject.SetActive(false);

			Cursor.lockState = CursorLockMode.Confined;
			game = this;
		}

		private void OnStartGame(string levelName)
		{
			_lastScene = levelName;
			StartCoroutine(LoadLevel());
			level.SetActive(false);
			miniGames.SetActive(false);
		}

		public void HideShowQuitMini(bool value)
		{
			quitMini.gameObject.SetActive(value);
			// The main quit button shares the mini-game quit button's visibility, so both show or
			// hide together.
			quit.gameObject.SetActive(value);
		}

		private IEnumerator LoadLevel()
		{
			// The end-of-frame waits let the loading object appear for a rendered frame before the
			// additive load begins, and keep it up for a frame after the load finishes.
			yield return new WaitForEndOfFrame();
			loading.SetActive(true);
			yield return new WaitForEndOfFrame();

			yield return SceneManager.LoadSceneAsync(_lastScene, LoadSceneMode.Additive);
			yield return new WaitForEndOfFrame();
			loading.SetActive(false);
			yield return new WaitForEndOfFrame();
		}

		public void OnExitGame()
		{
			// This unloads whatever scene name OnStartGame stored last.
			SceneManager.UnloadSceneAsync(_lastScene);
			level.SetActive(true);
			miniGames.SetActive(true);
			botWave.OnExitGame();
			quitMini.gameObject.SetActive(false);
		}
	}
}
