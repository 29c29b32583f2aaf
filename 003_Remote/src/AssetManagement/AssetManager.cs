/*
 * Compares the server's bundle versions with the ones stored locally, downloads only the bundles
 * that are behind, and then raises AllBundlesReadyEvent. The event fires only when both steps
 * succeed. Any failure along the chain goes to Debug.LogException instead.
 */
using System;
using System.Linq;
using Data.Local;
using UnityEngine;
using Utils;

namespace AssetManagement
{
    /// <summary>
    /// Brings every asset bundle up to the server's version before the game goes on.
    /// </summary>
    public class AssetManager
    {
        private readonly IBundleLoader bundleLoader;
        private readonly LocalDataManager localDataManager;

        public AssetManager(IBundleLoader bundleLoader, LocalDataManager localDataManager)
        {
            this.bundleLoader = bundleLoader;
            this.localDataManager = localDataManager;
        }

        public event EventHandler AllBundlesReadyEvent;

        public void RequestAllAssetBundles()
        {
            bundleLoader.GetRemoteVersions().Then(versions =>
            {
                // A bundle is outdated only when its local version is strictly lower. For example,
                // local 2 against remote 3 is fetched, but local 3 against remote 3 is skipped.
                var outdated = versions.Keys.Where(bundle => localDataManager.GetBundleVersion(bundle) < versions[bundle]).ToList();
                // An empty list resolves at once, so the ready event still fires without any
                // download.
                return outdated.Count == 0 ? PromiseUtil.Resolve() : bundleLoader.DownloadBundles(outdated);
            }).Then(() => AllBundlesReadyEvent?.Invoke(this, EventArgs.Empty)).Catch(Debug.LogException);
        }
    }
}
