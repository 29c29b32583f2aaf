/*
 * Contract for fetching remote asset bundle versions as name-to-number maps, downloading a list of
 * bundles, and signalling load success or failure.
 */
using System;
using System.Collections.Generic;
using RSG;

namespace AssetManagement
{
	public interface IBundleLoader
	{
		event EventHandler BundlesCantBeLoadedEvent;
		event EventHandler BundlesLoadedEvent;
		IPromise<Dictionary<string, int>> GetRemoteVersions();
		IPromise<Dictionary<string, int>> GetInitialRemoteVersions();
		IPromise DownloadBundles(List<string> bundlesToLoadList);
	}
}
