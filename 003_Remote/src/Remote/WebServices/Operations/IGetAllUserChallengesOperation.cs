/*
 * Set UserID, then Send resolves with the list of user challenge entities for that user.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetAllUserChallengesOperation
	{
		int UserID { get; set; }

		IPromise<List<UserChallengeEntity>> Send();
	}
}
