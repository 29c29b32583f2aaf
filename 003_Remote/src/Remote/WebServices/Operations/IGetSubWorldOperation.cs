/*
 * Fetches a sub-world by SubWorldID, with a WithContent flag set before Send.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetSubWorldOperation
	{
		bool WithContent { get; set; }
		int SubWorldID { set; get; }

		IPromise<SubWorldEntity> Send();
	}
}
