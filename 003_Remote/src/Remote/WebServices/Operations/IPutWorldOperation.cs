/*
 * Set WorldEntity before Send, which promises a world entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IPutWorldOperation
	{
		WorldEntity WorldEntity { get; set; }

		IPromise<WorldEntity> Send();
	}
}
