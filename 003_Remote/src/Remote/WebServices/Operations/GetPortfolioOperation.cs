/*
 * Fetches the portfolio as a list of challenge combos through an authenticated GET; there are no
 * parameters, so the fixed path is the whole request.
 */
using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.MixedEntities;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/portfolio")]
    public class GetPortfolioOperation : CredentialedOperation<List<ChallengeCombo>>,
        IGetPortfolioOperation
    {
        /// <summary>
        /// Dependencies are passed unchanged to the credentialed base.
        /// </summary>
        public GetPortfolioOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
        {
        }
    }
}
