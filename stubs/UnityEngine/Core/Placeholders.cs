// Engine stand-in (replaces Unity's UnityEngine): blank placeholder assets standing for prefabs and art that are not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Events = UnityEngine.Events;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        internal bool placeholder;
        internal int placeholderDepth;

        public bool IsPlaceholder => placeholder || (tr.parent != null && tr.parent.gameObject.IsPlaceholder);

        public static GameObject Placeholder(string name) => new GameObject(name, (SceneManagement.SceneData)null) { placeholder = true };
    }

    internal static class Placeholders
    {
        private const int MaxDepth = 4;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void Fill(Component c, int depth)
        {
            if (c is MonoBehaviour)
            {
                FillObject(c, c.gameObject, depth, typeof(MonoBehaviour));
            }
            else if (c is SpriteRenderer renderer)
            {
                renderer.sprite = Sprite.Create(new Texture2D(1, 1) { name = c.name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            }
        }

        internal static void FillAsset(ScriptableObject so) => FillObject(so, null, 0, typeof(ScriptableObject));

        private static void FillObject(object target, GameObject owner, int depth, Type stopAt)
        {
            foreach (var f in SerializedFields(target.GetType(), stopAt))
            {
                if (f.GetValue(target) is object v && !(v is Object o && o == null))
                {
                    continue;
                }
                var value = Blank(f.FieldType, f.Name, owner, depth);
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth >= MaxDepth || GameObject.Concrete(type).IsAbstract || type.IsInterface)
            {
                return null;
            }
            // An unset GameObject or component field gets a new blank GameObject here, attached
            // under the owner and returning the asked component, while Unity leaves such a field
            // null.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var child = new GameObject(name, (SceneManagement.SceneData)null) { placeholderDepth = depth + 1, placeholder = owner == null };
                child.tr.AttachRaw(owner?.tr);
                if (PrefabFiles.Find(name) is string prefab)
                {
                    PrefabFiles.Load(prefab, name, child);
                }
                if (type == typeof(GameObject))
                {
                    return child;
                }
                return typeof(Transform).IsAssignableFrom(type) ? child.tr : child.GetComponent(type);
            }
            // Unset ScriptableObject fields, and the other asset fields below, get a fresh blank
            // instance here, where Unity leaves them null.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                FillObject(so, null, depth + 1, typeof(ScriptableObject));
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            if (type.IsClass && type.Namespace?.StartsWith("System") != true && (type.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(type)) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var v = Activator.CreateInstance(type);
                FillObject(v, owner, depth + 1, typeof(object));
                return v;
            }
            return null;
        }
    }
}
