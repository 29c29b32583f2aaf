/*
 * Fetches the themes of one classroom as a list through an authenticated GET and refuses to send
 * when the classroom id is not positive.
 */
using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;
using UnityEngine;
using Utils;
using App;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/themes/classroom/{$classroom}")]
    public class GetThemeByClassroomOperation : CredentialedOperation<List<ThemeEntity>>,
        IGetThemeByClassroomOperation
    {
        [HttpUriSegment]
        private int classroom;

        /// <summary>
        /// Only the token is required; the other dependencies default to null.
        /// </summary>
        public GetThemeByClassroomOperation(LoginToken loginToken, IPlayer loggedInUser = null, ILoginManager loginManager = null, SceneChange.SceneChangeManager sceneChangeManager = null) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
          
        }

        /// <summary>
        /// Backs the {$classroom} path segment and must be set before Send.
        /// </summary>
        public int ClassroomId
        {
            get { return classroom; }
            set { classroom = value; }
        }

        public override IPromise<List<ThemeEntity>> Send()
        {
            // Zero or negative ids return an already rejected promise, so, for example,
            // ClassroomId -1 never calls /api/themes/classroom/-1.
            if (ClassroomId <= 0)
            {
                return PromiseUtil.Reject<List<ThemeEntity>>(new InvalidURISegmentException(nameof(ClassroomId), nameof(GetClassroomOperation)));
            }

            return base.Send();
        }
    }
}
