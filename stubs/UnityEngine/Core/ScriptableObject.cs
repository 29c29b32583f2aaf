// Engine stand-in (replaces Unity's UnityEngine): ScriptableObject created in memory (Awake and OnEnable are called).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Lifecycle.Call(so, "Awake");
            Lifecycle.Call(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static T Placeholder<T>(string name) where T : ScriptableObject
        {
            var so = CreateInstance<T>();
            so.name = name;
            Placeholders.FillAsset(so);
            return so;
        }

        internal override void DestroyNow()
        {
            if (!destroyed)
            {
                Lifecycle.Call(this, "OnDisable");
                Lifecycle.Call(this, "OnDestroy");
            }
            base.DestroyNow();
        }
    }
}
