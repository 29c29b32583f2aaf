/*
 * Set UserID before Send, which promises a list of world entities.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetWorldsOperation
	{
		int UserID { get; set; }

		IPromise<List<WorldEntity>> Send();
	}
}
