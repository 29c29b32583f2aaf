/*
 * Set Username and ShowSpinner before Send, which promises a VerifyUsernameResponse.
 */
using Remote.WebServices.Responses.MixedEntities;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IVerifyUsernameOperation
	{
		string Username { get; set; }
		bool ShowSpinner { get; set; }

		IPromise<VerifyUsernameResponse> Send();
	}
}
