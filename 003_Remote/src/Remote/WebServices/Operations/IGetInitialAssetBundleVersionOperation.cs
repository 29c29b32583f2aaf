/*
 * Memberless type that lets the initial version query be injected separately.
 */
namespace Remote.WebServices.Operations
{
	public interface IGetInitialAssetBundleVersionOperation : IAssetBundleVersionOperation
	{
	}
}
