/*
 * Set SubWorldEntity before Send, which promises a sub world entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IPutSubWorldOperation
	{
		SubWorldEntity SubWorldEntity { get; set; }

		IPromise<SubWorldEntity> Send();
	}
}
