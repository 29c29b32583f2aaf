/*
 * Fetches the current version of each asset bundle from the server through one of two injected
 * operations and turns the reply into a dictionary from bundle name to version number.
 */
using System.Collections.Generic;
using System.Linq;
using Remote.WebServices.Operations;
using RSG;

namespace AssetManagement
{
    /// <summary>
    /// Asks the server which version of each asset bundle is current.
    /// </summary>
    public class AssetBundleWebManager
    {
        private readonly IGetAssetBundleVersionOperation versionOperation;
        private readonly IGetInitialAssetBundleVersionOperation initialVersionOperation;

        public AssetBundleWebManager(IGetAssetBundleVersionOperation versionOperation, IGetInitialAssetBundleVersionOperation initialVersionOperation)
        {
            this.versionOperation = versionOperation;
            this.initialVersionOperation = initialVersionOperation;
        }

        public IPromise<Dictionary<string, int>> GetVersions(bool initial)
        {
            var operation = initial ? (IAssetBundleVersionOperation) initialVersionOperation : versionOperation;
            // A rejected Send passes through to the returned promise. If the same bundle name
            // appears twice in the reply, ToDictionary throws and the promise rejects.
            return operation.Send().Then(versions => versions.ToDictionary(version => version.Name, version => version.Version));
        }
    }
}
