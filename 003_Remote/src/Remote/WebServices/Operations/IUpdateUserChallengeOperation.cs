/*
 * Set UserID and UserChallengeEntity before Send, which promises a user challenge entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IUpdateUserChallengeOperation
	{
		int UserID { get; set; }
		UserChallengeEntity UserChallengeEntity { get; set; }

		IPromise<UserChallengeEntity> Send();
	}
}
