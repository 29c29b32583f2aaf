// Engine stand-in (replaces Unity's UnityEngine.Events): UnityEvent and UnityAction holding runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        // Persistent calls (set in the inspector; here by prefab files): a target object's method, called before the
        // runtime listeners, with the given argument, else with the event's arguments if it takes them.
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();

        internal void Add(Delegate d) => listeners.Add(d);

        internal void Remove(Delegate d) => listeners.Remove(d);

        public void RemoveAllListeners() => listeners.Clear();

        public int GetPersistentEventCount() => persistent.Count;

        internal void Fire(Action<Delegate> call, params object[] args)
        {
            foreach (var (target, method, arg) in persistent.ToArray())
            {
                // A persistent call finds its method by name alone on each Invoke, preferring an
                // overload whose parameter count fits, and is skipped when none has that name;
                // Unity instead binds the serialized method together with its argument types.
                var m = target == null ? null : target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length == (arg != null ? 1 : args.Length) ? 0 : 1).FirstOrDefault();
                try
                {
                    m?.Invoke(target, arg != null ? new[] { arg is IConvertible ? Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) : arg } : m.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            foreach (var d in listeners.ToArray())
            {
                try
                {
                    call(d);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Fire(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Fire(d => ((UnityAction<T0>)d)(arg0), arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Fire(d => ((UnityAction<T0, T1>)d)(arg0, arg1), arg0, arg1);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Fire(d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2), arg0, arg1, arg2);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) => Fire(d => ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3), arg0, arg1, arg2, arg3);
    }
}
