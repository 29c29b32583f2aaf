/*
 * Declares two unauthenticated GET requests that each return a list of asset bundle versions and
 * differ only in the path they call.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using System.Collections.Generic;
using UnityEngine;

namespace Remote.WebServices.Operations
{
    /// <summary>
    /// Abstract base holding the verb, content type and result type; it has no path, so each
    /// subclass supplies one.
    /// </summary>
    [HttpGET, HttpContentType("application/json")]
    public abstract class AssetBundleVersionOperation
        : UncredentialedOperation<List<AssetBundleVersion>>, IAssetBundleVersionOperation
    {
    }

    [HttpPath("localhost", "/asset-bundles-version")]
    public class GetAssetBundleVersionOperation : AssetBundleVersionOperation, IGetAssetBundleVersionOperation
    {
    }

    [HttpPath("localhost", "/asset-bundles-initial-versions")]
    public class GetInitialAssetBundleVersionOperation : AssetBundleVersionOperation,
        IGetInitialAssetBundleVersionOperation
    {
    }
}
