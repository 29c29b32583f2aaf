/*
 * Fetches the list of challenges for the ClassroomID that is set before calling Send.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetChallengesOperation
	{
		int ClassroomID { get; set; }

		IPromise<List<ChallengeEntity>> Send();
	}
}
