// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers
// with Engine.AddScene; a load takes effect at the end of the frame.
using System;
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

        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

        internal static void Loaded(Scene scene)
        {
            foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                Engine.Call(() => ((UnityAction<Scene, LoadSceneMode>)handler)(scene, LoadSceneMode.Single));
            }
        }

        internal static void Clear() => sceneLoaded = null;
    }
}
