// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are built by the host's sceneBuilder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int scene_handle;
        internal string scene_name;
        internal int build_index;

        public int buildIndex => build_index;
        public bool isLoaded => scene_handle != 0 && (scene_handle == -1 || scene_handle == SceneManager.active_scene_handle);

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in GameObject.registry)
                if (!go.destroyed_flag && go.transform.parent == null && go.scene.scene_handle == scene_handle) roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.scene_handle == b.scene_handle;
        public static bool operator !=(Scene a, Scene b) => a.scene_handle != b.scene_handle;
        public override bool Equals(object o) => o is Scene s && s.scene_handle == scene_handle;
        public override int GetHashCode() => scene_handle;
    }

    public static class SceneManager
    {
        // Set by the host: builds the named scene's objects (called between Engine.BeginLoad and Engine.EndLoad).
        public static Action<string> sceneBuilder;
        // Set by the host: scene names in build order, for loads by index and Scene.buildIndex.
        public static string[] sceneNames = new string[0];

        internal static int active_scene_handle = 1;
        static int next_handle = 1;
        static string active_name = "";
        static int active_index = -1;
        static string pending_load;
        static bool loading_now;

        internal static Scene SceneForHandle(int handle)
        {
            if (handle == -1) return new Scene { scene_handle = -1, scene_name = "DontDestroyOnLoad", build_index = -1 };
            if (handle == active_scene_handle) return GetActiveScene();
            return new Scene { scene_handle = handle, scene_name = null, build_index = -1 };
        }

        public static Scene GetActiveScene() => new Scene { scene_handle = active_scene_handle, scene_name = active_name, build_index = active_index };

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            if (buildIndex == active_index) return GetActiveScene();
            string n = buildIndex >= 0 && buildIndex < sceneNames.Length ? sceneNames[buildIndex] : null;
            return new Scene { scene_handle = 0, scene_name = n, build_index = buildIndex };
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// The mode is ignored: Additive also replaces the scene, unlike Unity, which keeps loaded
        /// scenes.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (sceneNames.Length > 0 && Array.IndexOf(sceneNames, sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending_load = sceneName;
            // Outside a frame this loads at once; Unity finishes the load in the next frame.
            if (!Engine.InFrame && !Engine.IsLoading && !loading_now) RunPendingLoad();
        }

        internal static void RunPendingLoad()
        {
            while (pending_load != null && !loading_now)
            {
                string name = pending_load;
                pending_load = null;
                loading_now = true;
                try { DoLoad(name); }
                finally { loading_now = false; }
                // Objects destroyed while the scene loaded (e.g. from an Awake) are gone before the next frame's Update.
                Engine.RunDestroys();
            }
        }

        static void DoLoad(string name)
        {
            foreach (GameObject go in GameObject.registry.ToArray())
                if (!go.destroyed_flag && !go.dont_destroy_on_load && go.transform.parent == null) Engine.DestroyNow(go);
            active_scene_handle = ++next_handle;
            active_name = name;
            active_index = Array.IndexOf(sceneNames, name);
            Time.LevelLoaded();
            Engine.BeginLoad();
            try { sceneBuilder?.Invoke(name); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.EndLoad(); }
        }

        internal static void Reset()
        {
            active_scene_handle = ++next_handle;
            active_name = "";
            active_index = -1;
            pending_load = null;
            loading_now = false;
        }
    }
}
