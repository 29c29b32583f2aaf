/*
 * Fetches a list of classrooms through an authenticated GET to /api/classrooms, asking for JSON.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/classrooms"), HttpAccept("application/json")]
    public class GetMyClassroomsOperation : CredentialedOperation<System.Collections.Generic.List<ClassroomEntity>>,
        IGetMyClassroomsOperation
    {
        /// <summary>
        /// Only the token is required; the other dependencies default to null, so callers can
        /// construct it without a player or scene manager.
        /// </summary>
        public GetMyClassroomsOperation(LoginToken loginToken, IPlayer loggedInUser = null, ILoginManager loginManager = null, SceneChange.SceneChangeManager sceneChangeManager = null) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
