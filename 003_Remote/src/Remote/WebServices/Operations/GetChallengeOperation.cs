/*
 * Fetches one challenge by id through an authenticated GET; the caller sets ChallengeID, whose
 * private backing field fills the {$challengeID} path segment.
 */
using hg.ApiWebKit.core.attributes;
using Object = UnityEngine.Object;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using RSG;
using Users.Interfaces;
using Zenject;
using Remote.WebServices.Helpers;
using Utils;

namespace Remote.WebServices.Operations
{
    [HttpGET,HttpPath("localhost", "/api/challenges/{$challengeID}")]
    public class GetChallengeOperation : CredentialedOperation<ChallengeEntity>,IGetChallengeOperation
    {
        /// <summary>
        /// Kept private and marked as a segment so the request attributes read it directly; from
        /// outside the class it can only be set through ChallengeID.
        /// </summary>
        [HttpUriSegment]
        private int challengeID;

        public GetChallengeOperation(LoginToken loginToken , IPlayer loggedInUser , ILoginManager loginManager , SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }

        public int ChallengeID
        {
            get { return challengeID; }
            set { challengeID = value; }
        }
    }
}
