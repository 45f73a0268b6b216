// Stand-in for the Unity engine: scenes. The host registers a builder for each scene name
// (Runtime.RegisterScene); LoadScene builds the named scene at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Runtime.activeScene; }
        public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }

        internal static void RaiseLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
        internal static void Reset() { sceneLoaded = null; }
    }
}
