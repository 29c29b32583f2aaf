/*
 * Loads assets from asset bundles kept under the streaming-assets folder for the current platform,
 * and returns promises that settle when coroutines on this behaviour finish. Load first gets the
 * bundle through LoadBundle, then starts a second coroutine that loads the named asset from it.
 * Bundles that open are cached by name for the component's lifetime. A request for a name that is
 * still loading waits for that load instead of opening the file a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using RSG;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetManagement
{
    /// <summary>
    /// Opens the game's asset bundles once and loads assets out of them.
    /// </summary>
    public class AssetLoader : MonoBehaviour
    {
        /// <summary>
        /// Bundles that opened, by name; nothing removes entries, so later calls reuse a bundle
        /// without reading its file again.
        /// </summary>
        private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Names whose file load is in progress; other coroutines asking for the same name poll
        /// once a frame until the name is removed.
        /// </summary>
        private readonly HashSet<string> loadingBundles = new HashSet<string>();

        private static string BundlesPath
        {
            get { return Path.Combine(Application.streamingAssetsPath, "AssetBundles", Utility.GetPlatformName()); }
        }

        public IPromise<AssetBundle> LoadBundle(string assetBundleName)
        {
            var promise = new Promise<AssetBundle>();
            StartCoroutine(LoadBundleAsync(assetBundleName, promise));
            return promise;
        }

        public IPromise<T> Load<T>(string assetBundleName, string assetName) where T : Object
        {
            return LoadBundle(assetBundleName).Then(bundle =>
            {
                var promise = new Promise<T>();
                StartCoroutine(LoadAssetAsync(bundle, assetName, promise));
                return (IPromise<T>) promise;
            });
        }

        private IEnumerator LoadBundleAsync(string assetBundleName, Promise<AssetBundle> promise)
        {
            AssetBundle bundle;
            while (loadingBundles.Contains(assetBundleName))
                yield return null;
            if (!bundles.TryGetValue(assetBundleName, out bundle))
            {
                loadingBundles.Add(assetBundleName);
                var request = AssetBundle.LoadFromFileAsync(Path.Combine(BundlesPath, assetBundleName));
                yield return request;
                // Removed before the null check so that a failed load does not leave waiters
                // polling forever; they then find no cached bundle and try the file themselves.
                loadingBundles.Remove(assetBundleName);
                bundle = request.assetBundle;
                if (bundle == null)
                {
                    promise.Reject(new Exception("Unable to load the asset bundle " + assetBundleName));
                    yield break;
                }
                bundles[assetBundleName] = bundle;
            }
            promise.Resolve(bundle);
        }

        /// <summary>
        /// A missing asset name gives a null asset, which rejects the promise.
        /// </summary>
        private static IEnumerator LoadAssetAsync<T>(AssetBundle bundle, string assetName, Promise<T> promise) where T : Object
        {
            var request = bundle.LoadAssetAsync<T>(assetName);
            yield return request;
            var asset = request.asset as T;
            if (asset == null)
            {
                promise.Reject(new Exception("No asset " + assetName + " in the asset bundle " + bundle.name));
                yield break;
            }
            promise.Resolve(asset);
        }
    }
}
