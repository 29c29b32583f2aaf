/*
 * Fetches a connection token with an authenticated GET to a fixed path; callers supply no input,
 * and the result is typed as a connection token entity.
 */
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/connection-token")]
    public class GetConnectionTokenOperation : CredentialedOperation<ConnectionTokenEntity>,
        IGetEntityPromiseOperation<ConnectionTokenEntity>
    {
        [HttpUriSegment]
        private int classroomID;

        /// <summary>
        /// Dependencies are passed unchanged to the credentialed base.
        /// </summary>
        public GetConnectionTokenOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChange.SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
