// Engine stand-in (replaces Unity's UnityEngine): Instantiate's deep copy of a GameObject hierarchy with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo Memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Copy(Object original, Transform parent, bool worldStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = original as GameObject ?? ((Component)original).gameObject;
            CopyGameObject(go, parent, worldStays, map);
            return (Object)map[original];
        }

        private static GameObject CopyGameObject(GameObject original, Transform parent, bool worldStays, Dictionary<object, object> map)
        {
            var copy = CopyTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    RemapFields(c, map, 0);
                }
            }
            var scene = parent != null ? null : SceneManagement.SceneManager.ActiveData;
            copy.sceneData = scene;
            copy.tr.AttachRaw(parent);
            if (worldStays && parent != null)
            {
                copy.tr.position = original.tr.position;
                copy.tr.rotation = original.tr.rotation;
            }
            Lifecycle.Refresh(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            var copy = (GameObject)original.CloneObject();
            copy.Rename(original.name + (map.Count == 0 ? "(Clone)" : ""));
            copy.placeholder = original.IsPlaceholder;
            copy.sceneData = null;
            copy.Components = new List<Component>();
            map[original] = copy;
            foreach (var c in original.Components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                // MemberwiseClone copies every field here. Unity's Instantiate copies only
                // serialized fields, so in a Unity clone, private fields without SerializeField
                // start from their initializers.
                var cc = (Component)c.CloneObject();
                cc.go = copy;
                cc.Rename(null);
                copy.Components.Add(cc);
                map[c] = cc;
                if (c is Transform t)
                {
                    copy.tr = (Transform)cc;
                }
            }
            GameObject.All.Add(copy);
            foreach (var child in original.tr.Children)
            {
                if (!child.destroyed)
                {
                    CopyTree(child.gameObject, map).tr.AttachRaw(copy.tr);
                }
            }
            return copy;
        }

        private static void RemapFields(object target, Dictionary<object, object> map, int depth)
        {
            for (var t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(target);
                    if (v != null && !f.FieldType.IsValueType)
                    {
                        f.SetValue(target, CopyValue(v, map, depth));
                    }
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case string _:
                    return v;
                case Delegate _:
                    return null;
                case UnityEventBase e:
                    var ev = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
                    ev.persistent.AddRange(e.persistent.Select(c => ((Object)CopyValue(c.target, map, depth), c.method, c.arg is Object o2 ? CopyValue(o2, map, depth) : c.arg)));
                    return ev;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (var i = 0; i < arr.Length; i++)
                    {
                        arr.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                    }
                    return arr;
            }
            var type = v.GetType();
            // Past this depth the original object is shared, not copied. Unity's serializer copies
            // nested serializable classes down to a depth limit of 10.
            if (depth > 3)
            {
                return v;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            // Unity does not serialize Dictionary or HashSet, so in a Unity clone these fields
            // hold only their initializers; here the entries are copied over as they stand.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    dict[e.Key] = e.Value;
                }
                return dict;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                return Activator.CreateInstance(type, v);
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                var copy = Memberwise.Invoke(v, null);
                RemapFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
