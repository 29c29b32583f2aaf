/*
 * Memberless type that lets the regular version query be injected separately.
 */
namespace Remote.WebServices.Operations
{
	public interface IGetAssetBundleVersionOperation : IAssetBundleVersionOperation
	{
	}
}
