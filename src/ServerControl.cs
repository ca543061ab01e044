/*
 * Holds the server connection state and drives sign-in. Awake keeps one instance across scenes,
 * restores the user ID and access token from PlayerPrefs, and resolves the base domain from the
 * client symbol. OnSignInCompleted loads the asset catalog, then fetches and loads the player's
 * save data, and only then runs the caller's callback; it also makes game signals and scene
 * changes trigger a save. Requests go through the shared static handler, which sign-in and Reset
 * both replace.
 */
using ralriro.belterio.DTOs;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using System;
using System.IO;
using UnityEngine;

public class ServerControl : MonoBehaviour
{
	private static int _userID;
    private static string _accessToken;

    #region Properties

    public static string BaseDomain { get; private set; }
    public static string BaseURL => BaseDomain + "/api";

    public static string QuasavelURL => GameSettingsManager.GameSettings.quasavelURL;
    
    public static string ClientScriptingSymbol { get; private set; }

    /// <summary>
    /// Setting the token also writes it to PlayerPrefs, so it survives restarts and Awake can
    /// restore it.
    /// </summary>
    public static string AccessToken
    {
        get
        {
            return _accessToken;
        }

        set
        {
            _accessToken = value;
            PlayerPrefs.SetString("access-token", value);
        }
    }

    public static bool DevMode { get; set; } = false;

    /// <summary>
    /// Persisted to PlayerPrefs in the same way; Awake restores -1 when no ID was saved.
    /// </summary>
    public static int UserID
    {
        get => _userID;

        set
        {
            _userID = value;
            PlayerPrefs.SetInt("userID", value);
        }
    }

    public static ServerRequestHandler handler { get; private set; } = new ServerRequestHandler();

    public bool HasCompletedSignIn { get; private set; } = false;
    
    
    #endregion

    #region Singleton

    public static ServerControl instance { get; private set; }

	private void Awake()
	{
        // The first instance persists across scene loads, and any later instance destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            _userID = PlayerPrefs.GetInt("userID", -1);
            _accessToken = PlayerPrefs.GetString("access-token");
        }
        else
        {
            Destroy(gameObject);
        }

        // This part runs for every instance, including one being destroyed, so BaseDomain is
        // resolved either way.
        ClientScriptingSymbol = "CLIENT_00";
        ClientScriptingSymbol = "CLIENT_00";
        if (!String.IsNullOrEmpty(ClientScriptingSymbol))
        {
            BaseDomain = ClientsManager.GetUrlByScriptingSymbol(ClientScriptingSymbol);
        }
        Debug.Log(BaseDomain);
    }

	#endregion

	#region Sign In

	public void OnSignInCompleted(Action InitializationCallback)
    {
        // Every game signal, and every scene change once locations are initialized, schedules a
        // save. These subscriptions are made on each call, even when sign-in has already happened.
        SignalControl.GameSignal.AddListener(OnSignal);
        void OnSignal(string _) => OnSceneChange();
        LocationManager.OnInitialized += () => LocationManager.onSceneChangeComplete += OnSceneChange;

        if(HasCompletedSignIn)
        {
            InitializationCallback();
            return;
        }

        LoadCatalogData(() =>
        {
            GETGameData(bytes => 
            {
                var loginDTO = bytes.ToObject<LoginResponse>();
                SaveLoadManager.LoadGame(loginDTO.data.json);
                // The callback runs before the handler is replaced and before HasCompletedSignIn
                // is set.
                InitializationCallback();
                handler = new ServerRequestHandler();
                HasCompletedSignIn = true;
            });
        });
    }

    private void LoadCatalogData(Action callback)
    {
        string jsonPath = Application.persistentDataPath + "/catalog.json";
		string hashPath = Application.persistentDataPath + "/catalog.hash";

        // Without a token, the catalog is loaded from the copy last saved under
        // persistentDataPath, with no download.
        if (AccessToken == null)
        {
            ExerciseSceneLoader.LoadCatalog(jsonPath, callback);
            return;
        }

        var platformSpecific = GetPlatformBasedPath();

        var gameSettings = GameSettingsManager.GameSettings;

        if (gameSettings.loadAddressablesFromLocalPath)
        {
            ExerciseSceneLoader.LoadCatalog($"{gameSettings.localAddressablesPath}/{platformSpecific}/catalog.json", callback);
            return;
        }

        byte[] jsonData = null;
        byte[] hashData = null;

        // The two downloads run side by side. Whichever finishes second sees both buffers set and
        // writes both files; for example, if the hash arrives first, the JSON arrival does the
        // writing.
        void OnJsonFileDownloaded(byte[] data)
        {
            jsonData = data;
            if (hashData != null)
            {
	            OnAllFilesDownloaded();
            }
        }

        void OnHashFileDownloaded(byte[] data)
        {
            hashData = data;
            if (jsonData != null)
            {
	            OnAllFilesDownloaded();
            }
        }
        
        void OnAllFilesDownloaded()
        {
			File.WriteAllBytes(jsonPath, jsonData);
			File.WriteAllBytes(hashPath, hashData);
			ExerciseSceneLoader.LoadCatalog(jsonPath, callback);
        }

        handler.GET($"{QuasavelURL}/assets/{platformSpecific}/catalog.json", null, OnJsonFileDownloaded);
        handler.GET($"{QuasavelURL}/assets/{platformSpecific}/catalog.hash", null, OnHashFileDownloaded);
    }

    /// <summary>
    /// Maps the iPhone, macOS player and Android platforms to their folder names; every other
    /// platform, editors included, gets StandaloneWindows64.
    /// </summary>
    public static string GetPlatformBasedPath()
    {
	    switch (Application.platform)
	    {
		    case RuntimePlatform.IPhonePlayer:
			    return "iOS";
		    case RuntimePlatform.OSXPlayer:
			    return "StandaloneOSX";
	    }
	    
	    if (Application.platform == RuntimePlatform.Android)
		    return "Android";
	    return "StandaloneWindows64";
    }

    private static void OnSceneChange()
    {
        // Defers the save to the next frame through CoroutineStarter.
        CoroutineStarter.RunNextFrame(() => SaveLoadManager.SaveGame());
    }

	#endregion

	#region Networking Methods

	public void PUTGameData(byte[] data, Action<byte[]> Callback = null)
	{
        // The access token is sent as a query parameter on the /data path, and handler.URL builds
        // the full address.
        handler.PUT(handler.URL("/data?access-token=" + AccessToken), data, null, Callback);
	}

    public void GETGameData(Action<byte[]> Callback)
    {
        handler.GET(handler.URL("/data?access-token=" + AccessToken), null, Callback);
    }

    public void Reset()
    {
        handler = new ServerRequestHandler();
    }

	#endregion
}
