// Stand-in for UnityEngine.ResourceManagement.ResourceProviders.SceneInstance: the scene an Addressables load produced.
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        internal SceneInstance(Scene scene) => Scene = scene;
        public Scene Scene { get; }
    }
}
