/*
 * Fetches the list of text entries for the world whose WorldId is set first.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetEntriesOperation
	{
		int WorldId { get; set; }

		IPromise<List<TextEntry>> Send();
	}
}
