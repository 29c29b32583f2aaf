/*
 * Loads asset bundles and keeps their versions in LocalDataManager. Both version queries copy each
 * server version into RemoteBundleVersion before passing the same dictionary on, so callers
 * already see the remote versions stored. DownloadBundles starts every bundle load at once. Its
 * own promise settles only when all loads finish or one fails, and it raises BundlesLoadedEvent or
 * BundlesCantBeLoadedEvent to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Local;
using RSG;
using UnityEngine;

namespace AssetManagement
{
    public class BundleLoader : IBundleLoader
    {
        private readonly AssetBundleWebManager webManager;
        private readonly AssetLoader assetLoader;
        private readonly LocalDataManager localDataManager;

        public BundleLoader(AssetBundleWebManager webManager, AssetLoader assetLoader, LocalDataManager localDataManager)
        {
            this.webManager = webManager;
            this.assetLoader = assetLoader;
            this.localDataManager = localDataManager;
        }

        public event EventHandler BundlesCantBeLoadedEvent;
        public event EventHandler BundlesLoadedEvent;

        public IPromise<Dictionary<string, int>> GetRemoteVersions()
        {
            return webManager.GetVersions(false).Then(versions => StoreRemoteVersions(versions));
        }

        public IPromise<Dictionary<string, int>> GetInitialRemoteVersions()
        {
            return webManager.GetVersions(true).Then(versions => StoreRemoteVersions(versions));
        }

        public IPromise DownloadBundles(List<string> bundlesToLoadList)
        {
            var promise = new Promise();
            // Promise.All rejects as soon as any single load fails, which sends control to the
            // error branch below.
            Promise<AssetBundle>.All(bundlesToLoadList.Select(assetLoader.LoadBundle).ToArray()).Done(bundles =>
            {
                // Local versions are updated only after every bundle has loaded. If any load
                // fails, none of them are updated here.
                bundlesToLoadList.ForEach(localDataManager.UpdateBundleVersion);
                BundlesLoadedEvent?.Invoke(this, EventArgs.Empty);
                promise.Resolve();
            }, exception =>
            {
                BundlesCantBeLoadedEvent?.Invoke(this, EventArgs.Empty);
                promise.Reject(exception);
            });
            return promise;
        }

        /// <summary>
        /// Adds or overwrites one entry per bundle in the reply. Entries for bundles that are not
        /// in the reply keep their old values.
        /// </summary>
        private Dictionary<string, int> StoreRemoteVersions(Dictionary<string, int> versions)
        {
            foreach (var version in versions)
            {
                localDataManager.RemoteBundleVersion[version.Key] = version.Value;
            }
            return versions;
        }
    }
}
