// Stand-in for UnityEngine.AddressableAssets.Addressables: content catalogs are local JSON files; a scene key loads an empty scene named after it.
using System.Collections.Generic;
using System.IO;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static readonly List<IResourceLocator> locators = new List<IResourceLocator>();
        static Addressables() => Engine.onReset += locators.Clear;

        public static ResourceManager ResourceManager { get; } = new ResourceManager();
        public static void ClearResourceLocators() => locators.Clear();

        /// <summary>Reads the catalog at the (transformed) path and adds it to the locators; a missing or unreadable file fails the handle.</summary>
        public static AsyncOperationHandle<IResourceLocator> LoadContentCatalogAsync(string catalogPath) => Operation<IResourceLocator>.Start(() =>
        {
            var locator = new ContentCatalog(File.ReadAllText(ResourceManager.TransformInternalId(new ResourceLocation(catalogPath, catalogPath))));
            locators.Add(locator);
            return locator;
        });

        /// <summary>The key is a location or a key of a loaded catalog (else the handle fails); activateOnLoad and priority are not modelled.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100) => Operation<SceneInstance>.Start(() =>
        {
            var location = key as IResourceLocation;
            foreach (var locator in locators)
                if (location == null && locator.Locate(key, typeof(SceneInstance), out var found)) location = found[0];
            if (location == null) throw new KeyNotFoundException("InvalidKeyException: No Location found for Key=" + key);
            ResourceManager.TransformInternalId(location); // as Unity does on load; no scene file exists to open with the id
            return new SceneInstance(SceneManager.Load(location.PrimaryKey, loadMode));
        });

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(SceneInstance scene) => Operation<SceneInstance>.Start(() =>
        {
            if (!scene.Scene.IsValid()) throw new System.ArgumentException("UnloadSceneAsync: the scene is not loaded");
            SceneManager.UnloadSceneAsync(scene.Scene);
            return scene;
        });
    }
}
