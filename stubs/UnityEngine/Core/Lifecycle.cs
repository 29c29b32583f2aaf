// Engine stand-in (replaces Unity's UnityEngine): finds and calls the MonoBehaviour messages (Awake, OnEnable, ...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (Cache.TryGetValue((type, name), out var m))
            {
                return m;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            Cache[(type, name)] = m;
            return m;
        }

        internal static object Call(Object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var mb in go.Components.OfType<MonoBehaviour>().ToArray())
            {
                Refresh(mb);
            }
            foreach (var child in go.tr.Children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null)
            {
                return;
            }
            var live = mb.go.IsLive && mb.go.activeInHierarchy;
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Behaviours.Add(mb);
                Call(mb, "Awake");
                if (mb.destroyed)
                {
                    return;
                }
            }
            var on = mb.go.IsLive && mb.go.activeInHierarchy && mb.enabled;
            if (on && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
                if (!mb.started)
                {
                    PendingStart.Add(mb);
                }
            }
            else if (!on && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void RunStarts()
        {
            var list = PendingStart.ToArray();
            PendingStart.Clear();
            foreach (var mb in list)
            {
                if (!mb.destroyed && mb.enabledCalled && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunAll(string message)
        {
            foreach (var mb in Behaviours.ToArray())
            {
                if (mb.started && mb.enabledCalled && !mb.destroyed)
                {
                    Call(mb, message);
                }
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            var all = go.Descendants(true).ToList();
            foreach (var g in all)
            {
                foreach (var mb in g.Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.enabledCalled)
                    {
                        mb.enabledCalled = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (var g in all)
            {
                foreach (var c in g.Components.ToArray())
                {
                    DestroyComponent(c, true);
                }
                g.destroyed = true;
                GameObject.All.Remove(g);
            }
            go.tr.DetachFromParent();
        }

        internal static void DestroyComponent(Component c) => DestroyComponent(c, false);

        private static void DestroyComponent(Component c, bool withObject)
        {
            // A Transform alone is skipped silently here; Unity logs an error and keeps it
            // instead.
            if (c.destroyed || (c is Transform && !withObject))
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                Behaviours.Remove(mb);
                EngineLoop.CancelInvoke(mb, null);
            }
            c.destroyed = true;
            if (!withObject)
            {
                c.go.Components.Remove(c);
            }
        }
    }
}
