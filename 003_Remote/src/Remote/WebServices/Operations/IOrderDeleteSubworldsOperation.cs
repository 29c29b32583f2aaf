/*
 * Set SubWorldOrderEntities before Send, which promises a list of sub world entities in return.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IOrderDeleteSubworldsOperation
	{
		List<SubWorldOrderEntity> SubWorldOrderEntities { get; set; }

		IPromise<List<SubWorldEntity>> Send();
	}
}
