/*
 * Fetches users/me/userChallenges through an authenticated GET; the response is read as one
 * UserChallengeEntity, not as a list.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
    [HttpGET, HttpPath("localhost", "/api/users/me/userChallenges")]
    public class GetMyUserChallengesOperation : CredentialedOperation<UserChallengeEntity>
    {
        /// <summary>
        /// Passes all four dependencies unchanged to the credentialed base; the class declares no
        /// fields and no Send override.
        /// </summary>
        public GetMyUserChallengesOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
