/*
 * Send returns a promise that resolves with the client version string.
 */
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetClientVersionOperation
	{
		IPromise<string> Send();
	}
}
