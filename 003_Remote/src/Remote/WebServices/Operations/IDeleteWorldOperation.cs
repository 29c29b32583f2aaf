/*
 * Deletes the world whose WorldId is set before Send, resolving a WorldEntity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IDeleteWorldOperation
	{
		int WorldId { get; set; }
		IPromise<WorldEntity> Send();
	}
}
