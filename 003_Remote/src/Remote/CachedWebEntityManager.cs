/*
 * Fetches one entity through an injected promise operation and keeps the first successful result
 * in memory, so later GetEntity calls resolve at once without a request until a subclass calls
 * ClearCache.
 */
using JetBrains.Annotations;

using RSG;

using Remote.WebServices.Operations;

using Utils;

namespace Remote
{
	public class CachedWebEntityManager<TEntity> where TEntity : class
	{
		protected IGetEntityPromiseOperation<TEntity> GetEntityOperation;

		private TEntity cachedEntity;

		protected CachedWebEntityManager(IGetEntityPromiseOperation<TEntity> getEntityOperation)
		{
			GetEntityOperation = getEntityOperation;
		}

		[PublicAPI]
		public virtual IPromise<TEntity> GetEntity()
		{
			// Null means not fetched yet; a failed fetch stores nothing.
			if (cachedEntity != null)
				return PromiseUtil.Resolve(cachedEntity);

			return GetWebEntity().Then(entity =>
			{
				cachedEntity = entity;
				return entity;
			});
		}

		protected void ClearCache()
		{
			cachedEntity = null;
		}

		private IPromise<TEntity> GetWebEntity()
		{
			return GetEntityOperation.Send();
		}
	}
}
