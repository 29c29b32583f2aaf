// Engine stand-in (replaces Unity's UnityEngine): a prefab that a job needs, in its plainest form: a JSON file (.prefab)
// naming each object's components with their serialized values, its tag, and its children; "@a/b" refers to an object
// of the prefab by its path ("@" alone: the root), as the asset's references would; "active": false stores an object
// inactive. What it does not name stays blank.
// A UnityEvent field (e.g. a Button's "m_OnClick") takes its persistent calls, as set in the inspector:
// [{"target": "@path:Full.Type.Name", "method": "MethodName", "arg": 3}] ("arg" optional: a value or an "@path[:Type]"
// reference; without it the method gets the event's arguments if it takes them).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabFiles
    {
        internal static string Find(string name) => EngineLoop.ResourcesRoot == null ? null : Resources.FindFile(Path.Combine(EngineLoop.ResourcesRoot, "Prefabs"), name + ".prefab");

        internal static GameObject Load(string file, string name, GameObject go = null)
        {
            go ??= GameObject.Placeholder(name);
            var spec = JObject.Parse(File.ReadAllText(file));
            Build(go, spec);
            Assign(go, spec, go);
            if (spec["active"]?.Value<bool>() == false) go.SetActive(false);
            return go;
        }

        private static void Build(GameObject go, JObject spec)
        {
            go.tag = (string)spec["tag"] ?? go.tag;
            foreach (var component in (spec["components"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var type = FindType(component.Name);
                if (go.GetComponent(type) == null)
                {
                    go.AddComponent(type);
                }
            }
            foreach (var child in (spec["children"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var c = go.transform.Find(child.Name)?.gameObject;
                if (c == null)
                {
                    c = new GameObject(child.Name, (SceneManagement.SceneData)null) { placeholderDepth = go.placeholderDepth + 1 };
                    c.transform.AttachRaw(go.transform);
                }
                Build(c, (JObject)child.Value);
                if (child.Value["active"]?.Value<bool>() == false) c.SetActive(false);
            }
        }

        private static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
            ?? throw new InvalidOperationException("No component type " + name);

        private static void Assign(GameObject go, JObject spec, GameObject root)
        {
            foreach (var child in (spec["children"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                Assign(go.transform.Find(child.Name).gameObject, (JObject)child.Value, root);
            }
            foreach (var component in (spec["components"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var target = go.GetComponents<Component>().First(c => c.GetType().FullName == component.Name);
                foreach (var value in ((JObject)component.Value).Properties())
                {
                    var field = Placeholders.SerializedFields(target.GetType(), typeof(object)).First(f => f.Name == value.Name);
                    if (field.GetValue(target) is Events.UnityEventBase e && value.Value is JArray calls)
                    {
                        e.persistent.AddRange(calls.Select(c => (Refer(root, ((string)c["target"]).Substring(1), typeof(GameObject)) as Object, (string)c["method"],
                            c["arg"] is JValue { Type: JTokenType.String } a && ((string)a).StartsWith("@") ? Refer(root, ((string)a).Substring(1), typeof(GameObject)) : (c["arg"] as JValue)?.Value)));
                        continue;
                    }
                    // the blank placeholder made for a field the file refers elsewhere is not part of the prefab
                    if (field.GetValue(target) is Component stray && stray.transform.parent == go.transform && stray.name == field.Name && ((string)value.Value)?.StartsWith("@") == true
                        && Refer(root, ((string)value.Value).Substring(1), field.FieldType) is Component referred && referred.gameObject != stray.gameObject)
                    {
                        Object.DestroyImmediate(stray.gameObject);
                    }
                    field.SetValue(target, value.Value.Type == JTokenType.String && ((string)value.Value).StartsWith("@")
                        ? Refer(root, ((string)value.Value).Substring(1), field.FieldType)
                        : value.Value is JArray refs && (field.FieldType.IsArray || field.FieldType.IsGenericType) && refs.All(r => r.Type == JTokenType.String && ((string)r).StartsWith("@"))
                        ? Refers(root, refs, field.FieldType)
                        : value.Value.ToObject(field.FieldType));
                }
            }
        }

        // an array or list field of references
        private static object Refers(GameObject root, JArray refs, Type fieldType)
        {
            var type = fieldType.IsArray ? fieldType.GetElementType() : fieldType.GetGenericArguments()[0];
            var array = Array.CreateInstance(type, refs.Count);
            for (var i = 0; i < refs.Count; i++)
            {
                array.SetValue(Refer(root, ((string)refs[i]).Substring(1), type), i);
            }
            return fieldType.IsArray ? array : Activator.CreateInstance(fieldType, array);
        }

        // "@path:Full.Type.Name" names a component of the object at that path.
        private static object Refer(GameObject root, string path, Type type)
        {
            if (path.IndexOf(':') is var colon and >= 0)
            {
                type = FindType(path.Substring(colon + 1));
                path = path.Substring(0, colon);
            }
            var go = path.Length == 0 ? root : root.transform.Find(path).gameObject;
            return type == typeof(GameObject) ? go : type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.GetComponent(type);
        }
    }
}
