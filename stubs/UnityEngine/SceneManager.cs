// Stands in for the Unity engine's scene loading: the host registers a builder for each scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        // The loaded scene's root objects, not those kept with DontDestroyOnLoad.
        public GameObject[] GetRootGameObjects() =>
            EngineLoop.s_objects.Where(go => go.transform.parent == null && !go._persistent).ToArray();
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static string s_active;
        private static string s_pending;

        // Stand-in: the host registers how each scene is built.
        public static void RegisterScene(string sceneName, Action build) => s_builders[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = s_active };

        // Inside a frame the load waits for the frame's end; between frames it happens at once.
        public static void LoadScene(string sceneName)
        {
            if (!s_builders.ContainsKey(sceneName)) throw new ArgumentException("Scene not registered: " + sceneName);
            s_pending = sceneName;
            if (!EngineLoop.s_inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (s_pending == null) return;
            s_active = s_pending;
            s_pending = null;
            EngineLoop.DestroyNow(GetActiveScene().GetRootGameObjects());
            EngineLoop.s_building = true;
            s_builders[s_active]();
            EngineLoop.s_building = false;
            EngineLoop.AwakeAll();
        }

        internal static void Clear()
        {
            s_active = null;
            s_pending = null;
        }
    }
}
