// Engine stand-in (replaces Unity's UnityEngine): an AssetBundle is a folder of plain files; text files load as TextAsset, art as blank placeholders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".sql", ".xml", ".html", ".yaml" };
        private string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            path = Installed(path);
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { folder = path, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }

        // With EngineLoop.AssetBundlesRoot set, ".../AssetBundles/<platform>/<bundle>" is read from <root>/<bundle>;
        // a bundle of art that is not there stands as an empty folder: its prefabs and sprites are blank placeholders.
        private static string Installed(string path)
        {
            var root = EngineLoop.AssetBundlesRoot;
            var at = path.Replace('\\', '/').IndexOf("/AssetBundles/", StringComparison.Ordinal);
            if (root == null || at < 0 || Directory.Exists(path))
            {
                return path;
            }
            var rest = path.Substring(at + "/AssetBundles/".Length);
            var bundle = Path.Combine(root, rest.Substring(rest.IndexOf('/') + 1));
            Directory.CreateDirectory(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            // Unlike Unity, the bundle is loaded synchronously and the request is complete before
            // it is returned; LoadAssetAsync does the same.
            r.Complete();
            return r;
        }

        public string[] GetAllAssetNames() => Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
            .Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/').ToLowerInvariant()).OrderBy(f => f).ToArray();

        public bool Contains(string name) => Resources.FindFile(folder, name) != null;

        public Object LoadAsset(string name) => LoadAsset(name, null);

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            var file = Resources.FindFile(folder, name);
            var assetName = Path.GetFileNameWithoutExtension(name);
            if (type == null || type == typeof(Object))
            {
                var ext = Path.GetExtension(file ?? "").ToLowerInvariant();
                type = TextExtensions.Contains(ext) ? typeof(TextAsset) : ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : typeof(GameObject);
            }
            if (typeof(TextAsset).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return file == null ? null : Resources.Make(file, assetName, type);
            }
            if (type == typeof(GameObject) || type == typeof(Sprite))
            {
                // Unlike Unity, which returns null for a name not in the bundle, a missing
                // GameObject or Sprite still goes to Resources.Make with a null file.
                return Resources.Make(file, assetName, type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Any other concrete Object type gets a new blank instance named after the asset,
                // even when no such file exists.
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = assetName;
                return o;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, null);

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            r.Complete();
            return r;
        }

        /// <summary>
        /// Ignores unloadAllLoadedObjects; Unity, given true, also destroys the assets loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : ResourceRequest
    {
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    public static class Caching
    {
        public static bool ClearCache() => true;
    }
}
