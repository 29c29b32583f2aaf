/*
 * Set SubWorldID, SubWorldEntity and IsIgnoreInitial before Send, which promises the resulting sub
 * world entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IUpdateSubWorldOperation
	{
		int SubWorldID { get; set; }
		SubWorldEntity SubWorldEntity { get; set; }
		bool IsIgnoreInitial { get; set; }

		IPromise<SubWorldEntity> Send();
	}
}
