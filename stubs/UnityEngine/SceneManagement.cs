// Stand-in for the engine's scene management (UnityEngine.SceneManagement): scenes are not written,
// so a scene is the root components that Engine.Scenes gives it.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Unloads the current scene's objects and loads the named one at the start of the next
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        internal static void Loaded(string name)
        {
            sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
