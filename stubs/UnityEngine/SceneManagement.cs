// Engine stand-in (replaces Unity's UnityEngine.SceneManagement): named scenes holding root objects; LoadScene takes effect at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        private static int nextHandle;
        internal readonly int Handle = ++nextHandle;
        internal string Name;
        internal bool isLoaded = true;
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name => data?.Name;
        public int handle => data?.Handle ?? 0;
        public int buildIndex => data == null ? -1 : SceneManager.BuildIndex(data.Name);
        public bool isLoaded => data != null && data.isLoaded;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return GameObject.All.Where(g => !g.destroyed && g.transform.parent == null && g.sceneData == d && d != null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene other) => data == other.data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> Loaded = new List<SceneData>();
        private static readonly List<(string Name, LoadSceneMode Mode, AsyncOperation Op)> Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly List<string> BuildOrder = new List<string>();
        private static SceneData active;
        private static SceneData dontDestroy;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static SceneData ActiveData
        {
            get
            {
                if (active == null)
                {
                    // Before any load, objects belong to a scene created here named "Init".
                    active = new SceneData { Name = "Init" };
                    Loaded.Add(active);
                }
                return active;
            }
        }

        internal static SceneData DontDestroyScene => dontDestroy ??= new SceneData { Name = "DontDestroyOnLoad" };

        /// <summary>
        /// Build indices are handed out in the order each name is first used, not taken from a
        /// build list, so any name gets one.
        /// </summary>
        internal static int BuildIndex(string name)
        {
            if (!BuildOrder.Contains(name))
            {
                BuildOrder.Add(name);
            }
            return BuildOrder.IndexOf(name);
        }

        public static Scene GetActiveScene() => new Scene(ActiveData);

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded)
            {
                return false;
            }
            active = scene.data;
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Pending.Add((sceneName, mode, null));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Pending.Add((sceneName, mode, op));
            return op;
        }

        private static void Unload(SceneData s)
        {
            foreach (var root in new Scene(s).GetRootGameObjects())
            {
                Object.DestroyImmediate(root);
            }
            s.isLoaded = false;
            Loaded.Remove(s);
        }

        internal static void RunPendingLoads()
        {
            var list = Pending.ToArray();
            Pending.Clear();
            foreach (var (name, mode, op) in list)
            {
                // The new scene starts with no objects, and its name is not checked against
                // anything, unlike Unity, which rejects unknown scenes.
                var scene = new SceneData { Name = name };
                BuildIndex(name);
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var s in Loaded.ToArray())
                    {
                        Unload(s);
                    }
                    active = scene;
                }
                Loaded.Add(scene);
                sceneLoaded?.Invoke(new Scene(scene), mode);
                op?.Complete();
            }
        }

        internal static void Reset()
        {
            Loaded.Clear();
            Pending.Clear();
            active = null;
            dontDestroy = null;
        }
    }
}
