/*
 * Set WorldId and PopulateSubWorlds before Send, which promises a world entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetWorldOperation
	{
		int WorldId { get; set; }
		bool PopulateSubWorlds { get; set; }

		IPromise<WorldEntity> Send();
	}
}
