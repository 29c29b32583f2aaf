// Engine stand-in (replaces Unity's UnityEngine): coroutines and the yield instructions, stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string Method;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float ResumeAt;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this stub has no progress, priority or allowSceneActivation,
    /// and isDone turns true only when Complete is called.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;

        public bool isDone => done;
        /// <summary>
        /// This is a plain event here, so a handler added after Complete never runs, whereas Unity
        /// calls a handler added after completion right away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            done = true;
            completed?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { Owner = owner, Root = routine, Method = routine.GetType().Name.Split('>')[0].TrimStart('<') };
            c.Stack.Push(routine);
            Running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var c in Running)
            {
                if (match(c))
                {
                    c.Done = true;
                }
            }
            Running.RemoveAll(c => c.Done);
        }

        internal static void Step(bool endOfFrame, bool fixedUpdate = false)
        {
            foreach (var c in Running.ToArray())
            {
                if (c.Done)
                {
                    continue;
                }
                if (Object.IsNull(c.Owner) || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    continue;
                }
                if (Ready(c, endOfFrame, fixedUpdate))
                {
                    Advance(c);
                }
            }
            Running.RemoveAll(c => c.Done);
        }

        private static bool Ready(Coroutine c, bool endOfFrame, bool fixedUpdate)
        {
            // as in Unity, a wait for the fixed update ends after the next FixedUpdate (the next frame's, when yielded in Update)
            if ((c.Waiting is WaitForFixedUpdate) != fixedUpdate)
            {
                return false;
            }
            switch (c.Waiting)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= c.ResumeAt;
                case Coroutine other:
                    return !endOfFrame && other.Done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame;
            }
        }

        private static void Advance(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                var top = c.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (!more)
                {
                    c.Stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = y;
                if (y is WaitForSeconds w)
                {
                    c.ResumeAt = Time.time + w.Seconds;
                }
                return;
            }
            c.Done = true;
        }
    }
}
