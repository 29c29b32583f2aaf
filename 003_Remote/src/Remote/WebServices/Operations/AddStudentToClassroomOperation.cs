/*
 * Sends an authenticated PUT that adds one student to one classroom and reads the classroom back
 * as JSON. The two public id fields fill the path, so both must be set before sending.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Users.Interfaces;
using Zenject;

namespace Remote.WebServices.Operations
{
	[HttpPUT, HttpPath("localhost", "/api/classrooms/{$ClassId}/{$StudentId}"), HttpAccept("application/json")]
    public class AddStudentToClassroomOperation : CredentialedOperation<ClassroomEntity>
    {
        /// <summary>
        /// Zenject factory whose Create takes an IPlayer, which is matched to the constructor's
        /// player parameter.
        /// </summary>
        public class Factory : PlaceholderFactory<IPlayer, AddStudentToClassroomOperation>
        {
        }

        [HttpUriSegment] public int ClassId;

        [HttpUriSegment] public int StudentId;

        public AddStudentToClassroomOperation(LoginToken loginToken, 
            IPlayer loggedInUser, 
            ILoginManager loginManager, 
            SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
