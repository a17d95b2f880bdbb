// Stand-in for the Unity engine's scene manager. Scenes themselves are not written: at activation
// every object not kept by DontDestroyOnLoad is destroyed, the active scene's name changes and
// sceneLoaded is raised, so that the host can build the new scene's objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) =>
            Host.operations.Add(new AsyncOperation { scene = sceneName, progress = 0.9f });

        /// <summary>Loaded (progress 0.9) on the next frame; activated once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Host.operations.Add(op);
            return op;
        }

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
