// Engine stand-in (replaces Unity's UnityEngine): the frame loop that the start program drives (Unity's player loop).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class Timer
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal Action Action;
            internal float At;
            internal float Repeat;
        }

        private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
        private static readonly List<Timer> Timers = new List<Timer>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static string dataRoot;
        private static string resourcesRoot;

        /// <summary>
        /// Every frame advances time by this fixed step, whereas Unity's deltaTime follows the real
        /// time each frame took.
        /// </summary>
        public static float DeltaTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get; internal set; }

        public static string DataRoot
        {
            get => dataRoot ??= Environment.GetEnvironmentVariable("CONSTELLATION_DATA") is string s && s.Length > 0 ? s : Path.Combine(Path.GetTempPath(), "constellation-data");
            set => dataRoot = value;
        }

        public static string ResourcesRoot
        {
            get => resourcesRoot ?? Path.Combine(DataRoot, "Resources");
            set => resourcesRoot = value;
        }

        public static string AssetBundlesRoot { get; set; }

        public static void Post(Action action) => Posted.Enqueue(action);

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = DeltaTime;
            Time.deltaTime = DeltaTime * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            while (Posted.TryDequeue(out var action))
            {
                Guard(action);
            }
            Guard(SceneManager.RunPendingLoads);
            Lifecycle.RunStarts();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame as fixed time catches up with frame time.
            Lifecycle.RunAll("FixedUpdate");
            Coroutines.Step(false, true);
            Lifecycle.RunAll("Update");
            RunTimers();
            Coroutines.Step(false);
            Lifecycle.RunAll("LateUpdate");
            Coroutines.Step(true);
            // Objects passed to Destroy go away only after the end-of-frame coroutines here,
            // whereas Unity removes them before rendering, and so before WaitForEndOfFrame
            // resumes.
            var doomed = ToDestroy.ToArray();
            ToDestroy.Clear();
            foreach (var o in doomed)
            {
                Guard(o.DestroyNow);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void MarkDestroy(Object o)
        {
            if (!ToDestroy.Contains(o))
            {
                ToDestroy.Add(o);
            }
        }

        internal static void After(float seconds, Action action) => Timers.Add(new Timer { Action = action, At = Time.time + seconds, Repeat = -1f });

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) => Timers.Add(new Timer { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method) => Timers.RemoveAll(t => t.Owner == (object)owner && (method == null || t.Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) => Timers.Any(t => t.Owner == (object)owner && (method == null || t.Method == method));

        private static void RunTimers()
        {
            foreach (var t in Timers.Where(t => t.At <= Time.time).ToArray())
            {
                if (t.Repeat > 0f)
                {
                    t.At += t.Repeat;
                }
                else
                {
                    Timers.Remove(t);
                }
                if (t.Owner is null)
                {
                    Guard(t.Action);
                }
                else if (t.Owner == null)
                {
                    Timers.Remove(t);
                }
                else
                {
                    Lifecycle.Call(t.Owner, t.Method);
                }
            }
        }

        public static void Reset()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToArray())
            {
                Guard(() => Object.DestroyImmediate(go));
            }
            GameObject.All.Clear();
            Lifecycle.Behaviours.Clear();
            Lifecycle.PendingStart.Clear();
            Coroutines.Running.Clear();
            Timers.Clear();
            ToDestroy.Clear();
            while (Posted.TryDequeue(out _))
            {
            }
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            RemoteSettings.Reset();
            Input.Reset();
            QuitRequested = false;
        }
    }
}
