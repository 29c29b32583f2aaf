// Engine stand-in (replaces Unity's UnityEngine): Resources.Load reading plain files from EngineLoop.ResourcesRoot, and TextAsset.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static string FindFile(string folder, string path)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }
            var exact = Path.Combine(folder, path);
            if (File.Exists(exact))
            {
                return exact;
            }
            var dir = Path.GetDirectoryName(exact);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            var name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
        }

        internal static Object Make(string file, string name, Type type)
        {
            if (type == typeof(GameObject))
            {
                return file != null && file.EndsWith(".prefab") ? PrefabFiles.Load(file, name) : GameObject.Placeholder(name);
            }
            if (type == typeof(Sprite))
            {
                // The file's contents are ignored; every sprite is a blank 1x1 placeholder.
                return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            }
            if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
            {
                // A request for plain Object yields the file's bytes as a TextAsset, whatever the
                // file holds, where Unity returns the asset's real type.
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(EngineLoop.ResourcesRoot, path);
            return file == null ? null : Make(file, Path.GetFileNameWithoutExtension(path), systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Does nothing here.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// The operation is already complete when returned.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
