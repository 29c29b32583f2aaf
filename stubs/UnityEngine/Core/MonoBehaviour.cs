// Engine stand-in (replaces Unity's UnityEngine): MonoBehaviour with coroutines and Invoke, run by EngineLoop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName);
            var result = m?.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return result != null ? StartCoroutine(result) : null;
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => c.Owner == this && c.Root == routine);

        /// <summary>
        /// Matches coroutines by method name however they were started, whereas in Unity only
        /// coroutines started by name can be stopped by name.
        /// </summary>
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.Owner == this && c.Method == methodName);

        public void StopAllCoroutines() => Coroutines.Stop(c => c.Owner == this);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineLoop.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);

        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

        internal override Object CloneObject()
        {
            var copy = (MonoBehaviour)base.CloneObject();
            copy.awoken = false;
            copy.started = false;
            copy.enabledCalled = false;
            return copy;
        }
    }
}
