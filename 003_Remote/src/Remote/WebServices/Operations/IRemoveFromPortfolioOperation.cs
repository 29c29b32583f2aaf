/*
 * Set UserChallengeID before Send, which promises a user challenge entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IRemoveFromPortfolioOperation
	{
		int UserChallengeID { get; set; }

		IPromise<UserChallengeEntity> Send();
	}
}
