/*
 * Fetches one classroom by id through an authenticated GET and refuses to send when the id is not
 * positive.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;
using Utils;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/classrooms/{$classId}")]
    public class GetClassroomOperation : CredentialedOperation<ClassroomEntity>,
        IGetClassroomOperation
    {
        [HttpUriSegment]
        private int classId;

        /// <summary>
        /// Only the token is required; the other dependencies default to null and are passed to the
        /// base as given.
        /// </summary>
        public GetClassroomOperation(LoginToken loginToken, IPlayer loggedInUser = null, ILoginManager loginManager = null, SceneChange.SceneChangeManager sceneChangeManager = null) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }

        public int ClassId
        {
            get { return classId; }
            set { classId = value; }
        }

        public override IPromise<ClassroomEntity> Send()
        {
            // Ids of zero or less return an already rejected promise holding
            // InvalidURISegmentException. For example, ClassId 0 never reaches /api/classrooms/0,
            // and callers see the failure in their rejection handler.
            if (ClassId <= 0)
            {
                return PromiseUtil.Reject<ClassroomEntity>(new InvalidURISegmentException(nameof(ClassId), nameof(GetClassroomOperation)));
            }

            return base.Send();
        }
    }
}
