/*
 * Loads an exercise scene additively through Addressables and keeps the resulting SceneInstance so
 * UnloadLevel can release it. Both methods are coroutines for a caller to yield. UnloadLevel then
 * waits a further half second, using the WaitForSeconds cached in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace ralriro.belterio.generic
{
    public class LevelLoader : MonoBehaviour
    {
        private WaitForSeconds _wait;
        private SceneInstance _scene;

        private void Awake()
        {
            _wait = new WaitForSeconds(0.5f);
        }

        public IEnumerator UnloadLevel()
        {
            yield return Addressables.UnloadSceneAsync(_scene);

            yield return _wait;
        }

        public IEnumerator LoadLevel(string levelName)
        {
            var exerciseHandle = Addressables.LoadSceneAsync(levelName, LoadSceneMode.Additive);
            yield return exerciseHandle;

            _scene = exerciseHandle.Result;
        }
    }
}
