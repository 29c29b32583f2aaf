/*
 * Web operation whose Send resolves with the list of asset bundle versions.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IAssetBundleVersionOperation
	{
		IPromise < List < AssetBundleVersion >> Send();
	}
}
