/*
 * Shared base for requests on users/me; it fixes the path, the result type and a CLIENT-VERSION
 * header, and subclasses add a verb.
 */
using System;
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using UnityEngine;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
    [HttpPath("localhost", "/api/users/me")]
    public abstract class MyUserOperation : CredentialedOperation<UserEntity>
    {
        /// <summary>
        /// Drops the last dot part of the app version, so 1.4.2 becomes 1.4. A version with no dot
        /// makes LastIndexOf return -1, and Substring then throws during construction.
        /// </summary>
        [HttpRequestHeader("CLIENT-VERSION")]
        public string ClientVersion = Application.version.Substring(0, Application.version.LastIndexOf(".", StringComparison.Ordinal));

        protected MyUserOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
