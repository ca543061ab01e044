using ralriro.belterio.login;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ralriro.belterio.utils
{
    /// <summary>
    /// Leaves the game world for the login scene.
    /// </summary>
    public static class MainMenuHelper
    {
        private const string LoginSceneName = "Login";

        /// <summary>
        /// Saves, leaves the world (its root survives scene loads), then loads the login scene. With openLevelSelect the login screen signs in again with the stored
        /// token and opens the level menu at once (LoginScreenManager reads the flag once and deletes it).
        /// </summary>
        public static void ReturnToMainMenu(bool openLevelSelect)
        {
            SaveLoadManager.SaveGame();
            if (openLevelSelect) PlayerPrefs.SetString(LoginHelper.AutoSignInKey, "TRUE");
            Object.Destroy(GameManager.instance.gameObject);
            SceneManager.LoadScene(LoginSceneName);
        }
    }
}
