/*
 * Loads assets from asset bundles in streaming assets and caches each opened AssetBundle by name,
 * so later loads from the same bundle reuse it. On first use, Load opens the bundle synchronously
 * from a per-platform path. It then loads the asset asynchronously in a coroutine on the injected
 * AsyncProcessor and resolves a promise with it. Unload removes a cached bundle and unloads it,
 * optionally unloading its loaded assets too. BetterStreamingAssets is initialized lazily on the
 * first Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using JetBrains.Annotations;
using RSG;
using UnityEngine;
using Utils;
using Zenject;
using Object = UnityEngine.Object;

namespace AssetManagement {
    public class StreamingAssetManager {
        private readonly AsyncProcessor asyncProcessor;
        private readonly List<BundleInfo> bundleInfos = new List<BundleInfo>();
        private bool isInitialized;

        [Inject]
        public StreamingAssetManager([NotNull] AsyncProcessor asyncProcessor) {
            this.asyncProcessor = asyncProcessor;
        }

        public void Unload(List<string> unloadList, bool unloadAssets) {
            foreach (var bundleName in unloadList) {
                Unload(bundleName, unloadAssets);
            }
        }

        public void Unload(string bundleName, bool unloadAssets) {
            // The default BundleInfo, with a null name and bundle, stands for "not found", so an
            // unknown name does nothing. SingleOrDefault throws if two cache entries share a name.
            var bundleInfo = bundleInfos.SingleOrDefault(bundleInfo => bundleInfo.AssetBundleName == bundleName);
            if (bundleInfo.Equals(default(BundleInfo))) {
                return;
            }

            bundleInfos.Remove(bundleInfo);
            bundleInfo.AssetBundle.Unload(unloadAssets);
        }

        /// <summary>
        ///  Loads an Asset (Prefab) from a given Asset Bundle (Bundle containing asset)
        /// </summary>
        /// <param name="assetBundleName"> The name of the asset bundle containing the asset</param>
        /// <param name="assetName"> The name of the asset to load</param>
        /// <typeparam name="T">Type of the Asset (prefabs type). Example: GameObject or Transform</typeparam>
        public IPromise<T> Load<T>(string assetBundleName, string assetName) where T : Object {
            // Init runs at most once per instance, before any bundle is opened.
            if (!isInitialized) {
                Init();
            }

            // Names are passed through StringUtils.RemoveCarriageReturn before lookup, so the
            // cache key and the path both use the cleaned names.
            assetBundleName = StringUtils.RemoveCarriageReturn(assetBundleName);
            assetName = StringUtils.RemoveCarriageReturn(assetName);

            var existingBundle = bundleInfos.SingleOrDefault(bundleInfo => bundleInfo.AssetBundleName == assetBundleName);

            try {
                // A cached bundle is reused without being reopened; only the asset load runs.
                if (!existingBundle.Equals(default(BundleInfo))) {
                    return new Promise<T>((resolve, reject) => {
                        asyncProcessor.StartCoroutine(
                            InstantiateGameObjectAsync(existingBundle.AssetBundle, assetName, resolve, reject));
                    });
                }

                // For example, the bundle "news" is read from "AssetBundles/<platform name>/news"
                // inside streaming assets.
                var path = "AssetBundles/" + Utility.GetPlatformName() + "/" + assetBundleName;
                var assetBundle = BetterStreamingAssets.LoadAssetBundle(path);

                // The bundle is cached before its asset is loaded, so later loads from it reuse it
                // even if this asset load yields nothing.
                bundleInfos.Add(new BundleInfo(assetBundleName, assetBundle));

                return new Promise<T>((resolve, reject) => {
                    asyncProcessor.StartCoroutine(InstantiateGameObjectAsync(assetBundle, assetName, resolve, reject));
                });
            } catch (Exception e) {
                return PromiseUtil.Reject<T>(e);
            }
        }

        private IEnumerator InstantiateGameObjectAsync<T>(AssetBundle assetBundle,
                                                          string assetName,
                                                          Action<T> resolve,
                                                          Action<Exception> reject) where T : Object {
            var request = assetBundle.LoadAssetAsync(assetName);
            yield return request;

            // If the asset is missing or of another type, the as-cast yields null and the promise
            // resolves with null.
            var asset = request.asset as T;

            resolve(asset);
        }

        private void Init() {
            BetterStreamingAssets.Initialize();
            isInitialized = true;
        }
    }

    /// <summary>
    /// Pairs a bundle name with its opened AssetBundle. The default value marks a missing cache
    /// entry.
    /// </summary>
    public struct BundleInfo {
        public string AssetBundleName;
        public AssetBundle AssetBundle;

        public BundleInfo(string assetBundleName, AssetBundle assetBundle) {
            AssetBundleName = assetBundleName;
            AssetBundle = assetBundle;
        }
    }

    /// <summary>
    /// Pairs a bundle name with the name of an asset inside it, the same pair of values Load takes.
    /// </summary>
    public struct BundleAssetInfo {
        public string AssetBundleName;
        public string AssetName;

        public BundleAssetInfo(string assetBundleName, string assetName) {
            AssetBundleName = assetBundleName;
            AssetName = assetName;
        }
    }
}
