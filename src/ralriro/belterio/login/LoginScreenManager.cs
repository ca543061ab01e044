/*
 * Runs the login screen from credentials to level choice. A sign-in either posts the typed
 * credentials or reuses the cached session. On success it stores the access token and dev flag,
 * asks for a character name when progress is reset or no name exists, then shows the level menu.
 * Picking a level checks prerequisites and hands off to LoginHelper behind a loading overlay.
 * Request failures go to the error panel, and closing that panel re-enables the form.
 */
using DDebug;
using ralriro.belterio.DTOs;
using ralriro.belterio.managers;
using UnityEngine;
using UnityEngine.Events;

namespace ralriro.belterio.login
{
    public class LoginScreenManager : MonoBehaviour
    {
        [SerializeField] private AuthorizationForm loginForm;
        [SerializeField] private CharacterNamingPanel characterNamingPanel;
        [SerializeField] private LogInErrorPanel loginErrorPanel;
        [SerializeField] private LevelMenuUI levelMenuPanel;
        [SerializeField] private GameObject levelLoader;

        private ServerRequestHandler handler => ServerControl.handler;

        private void Awake()
        {
            // The request handler is shared through ServerControl, so these subscriptions are
            // removed in OnDestroy.
            handler.OnRequestStarted += OnLoginRequestStarted;
            handler.OnRequestFailed += OnLoginRequestFailed;

            loginErrorPanel.OnClose += () =>
            {
                loginForm.connecting = false;
                loginForm.gameObject.SetActive(true);
            };

            // The cached username prefills the form, which then treats the login as cached.
            loginForm.Initialize(PlayerPrefs.GetString("CachedUsername", ""), OnLoginButtonClicked);
        }

        private void Start()
        {
            // The flag is read once and deleted, so an automatic sign-in happens only on the first
            // load after it is set.
            if (PlayerPrefs.GetString(LoginHelper.AutoSignInKey) == "TRUE")
            {
                PlayerPrefs.DeleteKey(LoginHelper.AutoSignInKey);
                loginForm.gameObject.SetActive(false);
                // Null credentials go unused here because useCachedLogin takes the cached-session
                // path, and rememberMe false skips storing a username.
                OnLoginButtonClicked(null, null, false, false, true);
            }
        }

        private void OnLoginRequestStarted()
        {
            loginForm.connecting = true;
        }

        /// <summary>
        /// Matches raw response text. An unauthorized body clears the cached login; an HTML 404
        /// page or any other body that is not JSON (an empty one too) means the server is down;
        /// anything else is read as ErrorResponse JSON.
        /// </summary>
        private void OnLoginRequestFailed(string response)
        {
            if (response.Contains("\"name\":\"Unauthorized\""))
            {
                loginForm.ClearCachedLoginInfo();
                loginErrorPanel.Show("Login failed", "Your login has expired.\nPlease try logging in again.");
            }
            else if (response.Contains("<title>404 Not Found</title>") || !response.TrimStart().StartsWith("{"))
            {
                loginErrorPanel.Show("Server Error", "The server is down for maintenance. Please try again later.");
            }
            else
            {
                var jsonResult = JsonUtility.FromJson<ErrorResponse>(response);
                if(jsonResult != null)
                {
                    loginErrorPanel.Show(jsonResult.name, jsonResult.message);
                }
            }
        }

        private void OnLoginButtonClicked(string username, string password, bool rememberMe, bool resetProgress, bool useCachedLogin)
        {
            if (rememberMe)
            {
                PlayerPrefs.SetString("CachedUsername", username);
            }

            // A cached login fetches the stored game data with the existing session instead of
            // posting credentials; both paths end in OnLoginPassed.
            if(useCachedLogin)
            {
                ServerControl.instance.GETGameData(bytes =>
                {
                    OnLoginPassed(bytes.ToObject<LoginResponse>());
                });
            }
            else
            {
                handler.POST(handler.URL("/signin"), new LoginData(username, password).ToBytes(), 
                    response => OnLoginPassed(JsonUtility.FromJson<LoginResponse>(response))
                );
            }

            void OnLoginPassed(LoginResponse response)
            {
                // Token and dev flag are stored before any branch, so later server calls and the
                // prerequisite check use them.
                ServerControl.AccessToken = response.access_token;
                ServerControl.DevMode = response.devMode;

                bool playerHasCharacterData = !string.IsNullOrWhiteSpace(response.data.json?.characterData.PlayerName);
                
                // Resetting replaces response.data.json with a GameData holding only the new name,
                // so it also drops isJetpackUnlocked, and outside dev mode CheckPrereqs then
                // allows only the Tutorial.
                if (resetProgress || !playerHasCharacterData)
                {
                    characterNamingPanel.SpawnAndInitialize(() =>
                    {
                        var bytes = JsonUtility.ToJson(response.data.json = new GameData{ characterData = new() { PlayerName = SaveLoadManager.PlayerName }}).ToBytes();
                        ServerControl.instance.PUTGameData(bytes, _ => ShowLevelMenu());
                    });
                }
                else
                {
                    ShowLevelMenu();
                }
                
                void ShowLevelMenu()
                {
                    Debug.Log("Adding 'Tutorial' and 'M2' to the subscriptions list for debugging purposes.");
                    response.data.subscriptions.Add("Tutorial");
                    
                    // The first callback handles a chosen level; the second handles the subscribe
                    // action, which opens the subscribe page and returns to the login form.
                    levelMenuPanel.Show(response.data.subscriptions, level => {

                        // Dev mode skips the prerequisite check entirely.
                        if(!ServerControl.DevMode && !LoginHelper.CheckPrereqs(level, response, out string message))
                        {
                            loginErrorPanel.Show("Tutorial First!", message);
                        }
                        else
                        {
                            levelMenuPanel.Hide();
                            FinalizeLogin(level);
                        }
                        
                    }, () => 
                    {
                        UrlHandler.OpenURL(ServerControl.BaseDomain + "/subscribe");
                        loginForm.connecting = false;
                        levelMenuPanel.Hide();
                        loginForm.gameObject.SetActive(true);
                    });
                }
            }
        }

        private void FinalizeLogin(string missionID)
        {
            // The loader survives the scene change so it can cover loading, then removes itself on
            // the first completed change.
            DontDestroyOnLoad(levelLoader);
            levelLoader.SetActive(true);
            LocationManager.onSceneChangeComplete += DeactivateLevelLoader;
            LoginHelper.OnLoginFinalized(missionID);

            void DeactivateLevelLoader()
            {
                // Unsubscribing first keeps the handler to a single run.
                LocationManager.onSceneChangeComplete -= DeactivateLevelLoader;
                Destroy(levelLoader.gameObject);
            }
        }
        
        private void OnDestroy()
        {
            // Leaving these attached would let the shared handler call into a destroyed screen.
            handler.OnRequestStarted -= OnLoginRequestStarted;
            handler.OnRequestFailed -= OnLoginRequestFailed;
        }
    }
}
