/*
 * Generic web operation whose Send resolves a single TEntity.
 */
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetEntityPromiseOperation<TEntity>
	{
		IPromise<TEntity> Send();
	}
}
