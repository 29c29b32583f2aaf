/*
 * Set ClassroomCode before Send, which promises a list of challenge entities.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGuestGetChallengesOperation
	{
		string ClassroomCode { get; set; }

		IPromise<List<ChallengeEntity>> Send();
	}
}
