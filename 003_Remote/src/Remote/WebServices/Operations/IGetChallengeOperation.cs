/*
 * Fetches the challenge whose ChallengeID is set before Send.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetChallengeOperation
	{
		int ChallengeID { get; set; }

		IPromise<ChallengeEntity> Send();
	}
}
