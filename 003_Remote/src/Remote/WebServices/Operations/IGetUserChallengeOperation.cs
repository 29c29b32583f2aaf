/*
 * Fetches one user challenge identified by both UserID and UserChallengeID, each set before Send.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
    public interface IGetUserChallengeOperation
    {
        int UserID { get; set; }
        int UserChallengeID { get; set; }

        IPromise<UserChallengeEntity> Send();
    }
}
