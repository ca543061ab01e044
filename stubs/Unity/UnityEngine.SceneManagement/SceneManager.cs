// Stand-in for UnityEngine.SceneManagement: scenes load empty (no scene files exist); a single load destroys the other scenes' objects except DontDestroyOnLoad ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loading and unloading change a table of handles at once, with no scene content, build list
    /// or progress, so any name loads; Unity reports an error for a scene that is not in the build.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(int handle) => this.handle = handle;
        public int handle { get; }
        SceneManager.Data data => SceneManager.scenes.TryGetValue(handle, out var d) ? d : null;
        public string name => data?.name;
        public bool isLoaded => data?.loaded ?? false;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.gameObjects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal class Data { public string name; public bool loaded; }
        internal static readonly Dictionary<int, Data> scenes = new Dictionary<int, Data>();
        internal const int dontDestroyOnLoadHandle = -1;
        static int nextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(p => p.Value.name == name && p.Key != dontDestroyOnLoadHandle).Key);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            Engine.activeScene = scene.handle;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        internal static void Reset()
        {
            scenes.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            scenes[dontDestroyOnLoadHandle] = new Data { name = "DontDestroyOnLoad", loaded = true };
            Engine.activeScene = Add("Main");
        }

        static int Add(string name)
        {
            scenes[++nextHandle] = new Data { name = name, loaded = true };
            return nextHandle;
        }

        /// <summary>
        /// The switch happens inside this call, whereas Unity finishes LoadScene on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Load(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            int frame = Time.frameCount;
            bool loaded = false;
            op.check = () =>
            {
                if (!loaded && Time.frameCount > frame) { loaded = true; Load(sceneName, mode); }
                return loaded;
            };
            return op;
        }

        internal static Scene Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var handle in scenes.Keys.Where(h => h != dontDestroyOnLoadHandle).ToArray()) Unload(handle);
            var scene = new Scene(Add(sceneName));
            if (mode == LoadSceneMode.Single) SetActiveScene(scene);
            sceneLoaded?.Invoke(scene, mode);
            return scene;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // The unload happens inside this call, not over later frames as in Unity.
            if (scene.IsValid()) Unload(scene.handle);
            return new AsyncOperation();
        }

        static void Unload(int handle)
        {
            var scene = new Scene(handle);
            foreach (var root in scene.GetRootGameObjects()) Engine.DestroyNow(root);
            scenes.Remove(handle);
            sceneUnloaded?.Invoke(scene);
            if (Engine.activeScene == handle && scenes.Count > 1)
                SetActiveScene(new Scene(scenes.Keys.Last(h => h != dontDestroyOnLoadHandle)));
        }
    }
}
