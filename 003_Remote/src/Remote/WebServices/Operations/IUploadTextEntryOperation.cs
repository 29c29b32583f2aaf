/*
 * Set TextEntry before Send, which promises a text entry.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IUploadTextEntryOperation
	{
		TextEntry TextEntry { get; set; }

		IPromise<TextEntry> Send();
	}
}
