/*
 * Set SaveEntity before Send, which promises a save entity.
 */
using Remote.WebServices.Responses.MixedEntities;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface ISaveOperation
	{
		SaveEntity SaveEntity { get; set; }

		IPromise<SaveEntity> Send();
	}
}
