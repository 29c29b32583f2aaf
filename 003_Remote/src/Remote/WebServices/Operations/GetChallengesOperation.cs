/*
 * Fetches all challenges of one classroom as a list through an authenticated GET; the caller sets
 * ClassroomID before sending.
 */
using hg.ApiWebKit.core.attributes;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using UnityEngine.SceneManagement;
using SceneChange;
using RSG;
using Users.Interfaces;
using Zenject;
using Remote.WebServices.Helpers;
using Utils;

namespace Remote.WebServices.Operations
{
    /// <summary>
    /// The with-invisible=true query is fixed in the template, so every request carries it whatever
    /// the caller sets.
    /// </summary>
    [HttpGET,HttpPath("localhost", "/api/classroom/{$classroomID}/challenges?with-invisible=true")]
    public class GetChallengesOperation : CredentialedOperation<List<ChallengeEntity>>,IGetChallengesOperation
    {
        [HttpUriSegment]
        private int classroomID;

        public GetChallengesOperation(LoginToken loginToken , IPlayer loggedInUser , ILoginManager loginManager , SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }

        /// <summary>
        /// Send is not overridden here, so the id goes into the path as set, including zero.
        /// </summary>
        public int ClassroomID
        {
            get { return classroomID; }
            set { classroomID = value; }
        }
    }
}
