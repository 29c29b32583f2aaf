/*
 * Set WorldId and WorldEntity before Send, which promises a world entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IUpdateWorldOperation
	{
		int WorldId { get; set; }
		WorldEntity WorldEntity { get; set; }

		IPromise<WorldEntity> Send();
	}
}
