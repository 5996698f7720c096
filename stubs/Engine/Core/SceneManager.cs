// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). Scene files are not shipped:
// a load asks SceneManager.SceneBuilder (set by the player program) for the scene's root objects. Objects the
// builder makes get Awake/OnEnable only once the whole scene is built, as on a real scene load. A Single load
// destroys the objects of the scenes loaded before, except those kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle { get { return m_Handle; } }
        SceneManager.SceneData Data { get { SceneManager.s_Scenes.TryGetValue(m_Handle, out var d); return d; } }

        public string name { get { return m_Handle == -1 ? "DontDestroyOnLoad" : Data?.name; } }
        /// <summary>
        /// The path is always made from the scene name under Assets/Scenes in this stub, while
        /// Unity returns the real asset path of the scene.
        /// </summary>
        public string path { get { return Data == null ? null : "Assets/Scenes/" + Data.name + ".unity"; } }
        public int buildIndex { get { return Data?.buildIndex ?? -1; } }
        public bool isLoaded { get { return m_Handle == -1 || (Data?.loaded ?? false); } }
        public bool IsValid() { return m_Handle == -1 || Data != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.s_All.Where(go => Object.Alive(go) && go.transform.parent == null && go.scene.handle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData { public string name; public int buildIndex; public bool loaded; }

        internal static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        internal static int s_ActiveHandle;
        static int s_NextHandle;
        internal static bool s_Building;
        internal static readonly List<GameObject> s_Built = new List<GameObject>();

        /// <summary>Set by the player program: the root objects of the scene with that name (built with
        /// new GameObject / AddComponent / Instantiate; they wake once the scene is complete).</summary>
        public static Func<string, IEnumerable<GameObject>> SceneBuilder;

        /// <summary>Scene names in build order, for buildIndex and LoadScene(int) (set by the player program).</summary>
        public static List<string> BuildScenes = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Built.Clear();
            s_Building = false;
            s_NextHandle = 1;
            s_ActiveHandle = NewScene("Untitled");
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }

        static int NewScene(string name)
        {
            int h = s_NextHandle++;
            s_Scenes[h] = new SceneData { name = name, buildIndex = BuildScenes.IndexOf(name), loaded = true };
            return h;
        }

        public static int sceneCount { get { return s_Scenes.Count; } }
        public static int sceneCountInBuildSettings { get { return BuildScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(s_ActiveHandle); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = GetActiveScene();
            s_ActiveHandle = scene.handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(s_Scenes.Keys.ElementAt(index)); }

        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in s_Scenes) if (kv.Value.name == name) return new Scene(kv.Key);
            return new Scene(0);
        }

        public static Scene GetSceneByBuildIndex(int index) { return index >= 0 && index < BuildScenes.Count ? GetSceneByName(BuildScenes[index]) : new Scene(0); }

        // Like the engine, LoadScene completes on the next frame.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(BuildScenes[sceneBuildIndex], LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(BuildScenes[sceneBuildIndex], mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(BuildScenes[sceneBuildIndex], LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(BuildScenes[sceneBuildIndex], mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Any name is queued and handed to SceneBuilder here, even one that is not in
            // BuildScenes. Unity logs an error and loads nothing for a scene that is not in the
            // build settings.
            return AsyncOperation.Queue(new AsyncOperation(), () => Load(sceneName, mode));
        }

        /// <summary>Loads a scene at once (for the player program's first scene and tests).</summary>
        public static void LoadSceneNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Load(sceneName, mode); }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.s_All.ToArray())
                    if (Object.Alive(go) && go.transform.parent == null && !go.m_DontDestroy) Object.DestroyImmediate(go);
                foreach (var kv in s_Scenes.ToArray())
                {
                    s_Scenes.Remove(kv.Key);
                    sceneUnloaded?.Invoke(new Scene(kv.Key));
                }
            }
            int handle = NewScene(sceneName);
            int previous = s_ActiveHandle;
            s_ActiveHandle = handle;
            var built = new List<GameObject>();
            s_Building = true;
            try
            {
                if (SceneBuilder == null) Debug.LogWarning("Scene '" + sceneName + "': no SceneBuilder set, the scene is empty.");
                else
                {
                    IEnumerable<GameObject> roots = SceneBuilder(sceneName);
                    if (roots != null) built.AddRange(roots);
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                s_Building = false;
                built.AddRange(s_Built);
                s_Built.Clear();
            }
            foreach (GameObject go in built.Distinct().OrderBy(g => g.transform.parent == null ? 0 : 1).ToArray())
                if (Object.Alive(go) && !go.m_InScene) go.AttachToScene();
            if (mode == LoadSceneMode.Additive && s_Scenes.ContainsKey(previous)) s_ActiveHandle = previous;
            else activeSceneChanged?.Invoke(new Scene(previous), new Scene(handle));
            Time.levelLoadTime = Time.time;
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid()) return null;
            int h = scene.handle;
            return AsyncOperation.Queue(new AsyncOperation(), () =>
            {
                foreach (GameObject go in scene.GetRootGameObjects()) Object.DestroyImmediate(go);
                s_Scenes.Remove(h);
                // Unity refuses to unload the last loaded scene and logs a warning. This stub
                // unloads it anyway, and with no scene left the active handle keeps pointing at
                // the removed scene.
                if (s_ActiveHandle == h && s_Scenes.Count > 0) s_ActiveHandle = s_Scenes.Keys.First();
                sceneUnloaded?.Invoke(scene);
            });
        }
    }
}
