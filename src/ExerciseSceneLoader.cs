using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets.Initialization;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.ResourceProviders;
using ralriro.belterio.managers;
using UnityEngine.ResourceManagement.ResourceLocations;
using System.Linq;

/// <summary>
/// Responsible for loading and unloading a scene from local or server assets.
/// </summary>
public static class ExerciseSceneLoader
{
    //From local address
    // Local AssetBundle properties
    public const string localPath = @"Z:\callexercises\ServerData\StandaloneWindows64";
    public const string localVersion = @"2022.01.29.07.32.32";

    #region Props and Fields
    /// <summary>
    /// Only one loaded instance is tracked; a second LoadScene overwrites it. Nullable so
    /// UnloadScene can tell whether anything is loaded.
    /// </summary>
    private static SceneInstance? lastLoadedInstance;
    /// <summary>
    /// Set only when LoadCatalog succeeds. LoadScene and GetAddressablesByGroup need it first.
    /// </summary>
    private static IResourceLocator locator;
    private static string currentExerciseID;
    static GameSettingsSO gameSettings;

    //From server address
    private static string serverPath => ServerControl.QuasavelURL + "/assets";
    private static string AccessToken => ServerControl.AccessToken;
    #endregion

    #region Static Constructor
    /// <summary>
    /// Static constructors are called only once per AppDomain: https://docs.microsoft.com/en-us/dotnet/csharp/language-reference/keywords/static-constructors
    /// </summary>
    static ExerciseSceneLoader()
    {
        // The settings reference is captured once, when the class is first used.
        gameSettings = GameSettingsManager.GameSettings;

        //Change how we handle IDs --> a dynamic transform function is used when your remote URL changes from authentication token to platform tags
        Addressables.ResourceManager.InternalIdTransformFunc = ((IResourceLocation location) =>
        {
            // Checks run in order: no token routes to localPath, then the local-path setting, then
            // token stripping, then the bundle platform folder. The first match wins.
            if (AccessToken == null)
            {
                //editor
                return location.ToString()
                    .Replace(serverPath, localPath); // Route to local path instead
            }

            if (gameSettings.loadAddressablesFromLocalPath)
            {
                return location.ToString().Replace(serverPath, gameSettings.localAddressablesPath);
            }

            // Request URLs require no modifications
            if (location.ToString().EndsWith(".json")
            || location.ToString().EndsWith(".hash")
            || location.ToString().EndsWith("?access-token=" + AccessToken))
            {
                // Example: ".../assets/x.bundle?access-token=T" becomes ".../assets/x.bundle".
                return location.ToString().Replace("?access-token=" + AccessToken, "");
            }

            // Bundle URLs require the platform name added to the path (don't do it twice!)
            if (location.ToString().EndsWith(".bundle"))
            {
                string platformName = ServerControl.GetPlatformBasedPath();
                // Guard against inserting the platform twice. Example: ".../assets/foo.bundle"
                // with platform P becomes ".../assets/P/foo.bundle". Replace affects every
                // "/assets/" in the id.
                if (!location.ToString().Contains("assets/" + platformName + "/"))
                {
                    return location.ToString().Replace("/assets/", "/assets/" + platformName + "/");
                }
            }
            return location.ToString();
        });
    }
    #endregion

    #region Static Methods

    public static void LoadCatalog(string path, Action callback = null)
    {
        Addressables.LoadContentCatalogAsync(path).Completed += (handle) =>
        {
            // A failed load keeps the previous locator.
            if (handle.Status == AsyncOperationStatus.Succeeded) locator = handle.Result;
            callback?.Invoke();
        };
    }

    public static void ReloadScene()
    {
        // The load starts only after the old instance is unloaded. The signal fires as soon as
        // loading starts, not when it finishes. If nothing is loaded, UnloadScene never calls
        // back, so no reload happens.
        UnloadScene(() =>
        {
            LoadScene(currentExerciseID);
            SignalControl.GameSignal.Dispatch("exercise_reloaded:" + currentExerciseID);
        });
    }

    /// <summary>
    /// Loads a scene from an Addressable InternalID.
    /// </summary>
    /// <param name="sceneName">The InternalID of the scene being loaded.</param>
    /// <param name="callback">The function to invoke when the task completes.</param>
    public static void LoadScene(string sceneName, Action callback = null)
    {
        // Locate the Scene's Internal ID
        locator.Locate(sceneName, typeof(SceneInstance), out var locations);

        // Load the Scene using its Internal ID Location
        Addressables.LoadSceneAsync(locations[0], LoadSceneMode.Additive, true, 100).Completed += (handle) =>
        {
            lastLoadedInstance = handle.Result;
            // Recorded only on completion, so ReloadScene reuses the last scene that finished
            // loading.
            currentExerciseID = sceneName;
            callback?.Invoke();
        };
    }

    /// <summary>
    /// Unloads a scene.
    /// </summary>
    /// <param name="callback">The function to invoke when the task completes.</param>
    public static void UnloadScene(Action callback = null)
    {
        if (lastLoadedInstance.HasValue)
        {
            // Root objects are destroyed and the field cleared right away, before the unload
            // completes. The callback runs on completion.
            Addressables.UnloadSceneAsync(lastLoadedInstance.Value).Completed += (handle) => callback?.Invoke();
            foreach (var obj in lastLoadedInstance.Value.Scene.GetRootGameObjects())
            {
                UnityEngine.Object.Destroy(obj);
            }
            lastLoadedInstance = null;
        }
        else
        {
            // The callback is not invoked on this path.
            Debug.LogError("Trying to unload scene but nothing is currently loaded.");
        }
    }

    /// <summary>
    /// Clears Addressables cache data (downloads and locator entries).
    /// </summary>
    public static void ClearCache()
    {
        AddressablesRuntimeProperties.ClearCachedPropertyValues();
        // Removes all registered locators. locator still points at the old one until LoadCatalog
        // runs again.
        Addressables.ClearResourceLocators();
    }
    #endregion

    #region Addressables 'Editor' extension 
    // Re-calls the callback with RULE: [Bundle Name without extension] == [ASSET NAME == SCENE NAME]
    public static void GetAddressablesByGroup(Action<Dictionary<string, List<string>>> callback)
    {
        // Maps group name to scene names. The group is the last path segment without ".unity" that
        // starts uppercase. Example: ".../Math/Fractions/Intro.unity" under key "Intro" adds
        // "Intro" to group "Fractions". Paths containing "unit 3" (any case) are skipped.
        Dictionary<string, List<string>> group = new Dictionary<string, List<string>>();

        foreach (var key in locator.Keys)
        {
            if (locator.Locate(key, typeof(SceneInstance), out var scenesLocations) && scenesLocations[0].ToString().Contains(".unity") && scenesLocations[0].ToString().Contains("/") && !scenesLocations[0].ToString().ToLower().Contains("unit 3"))
            {
                string[] splited = scenesLocations[0].ToString().Split('/');
                string groupName = splited.Last(x => !x.Contains(".unity") && Char.IsUpper(x[0]));
                string assetName = splited.Last().Replace(".unity", "");

                // Check RULE
                if (key.ToString() != assetName) continue;

                if (!group.ContainsKey(groupName))
                {
                    group.Add(groupName, new List<string>());
                }
                group[groupName].Add(assetName);
            }
        }

        if (callback != null)
        {
            // Called synchronously, before this method returns.
            callback(group);
        }
    }
    #endregion
}
