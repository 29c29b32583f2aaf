/*
 * Deletes one portfolio entry by user challenge id through an authenticated DELETE, reads the
 * entity back, and refuses to send when the id is not positive.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using UnityEngine;
using Users.Interfaces;
using Utils;
using App;

namespace Remote.WebServices.Operations
{
	[HttpDELETE, HttpPath("localhost", "/api/portfolio/{$userChallengeID}")]
	public class RemoveFromPortfolioOperation : CredentialedOperation<UserChallengeEntity>,
		IRemoveFromPortfolioOperation
	{
		/// <summary>
		/// Backs the {$userChallengeID} path segment and is set through UserChallengeID.
		/// </summary>
		[HttpUriSegment]
		private int userChallengeID;

		public RemoveFromPortfolioOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager, SceneChange.SceneChangeManager sceneChangeManager) : base(loginToken, loggedInUser, loginManager, sceneChangeManager)
		{
		}

		public int UserChallengeID
		{
			get { return userChallengeID; }
			set { userChallengeID = value; }
		}

		public override IPromise<UserChallengeEntity> Send()
		{
			// Zero or negative ids return an already rejected promise, so, for example, id 0 never
			// reaches /api/portfolio/0.
			if (UserChallengeID <= 0)
			{
				return PromiseUtil.Reject<UserChallengeEntity>(new InvalidURISegmentException(nameof(UserChallengeID), nameof(RemoveFromPortfolioOperation)));
			}

			return base.Send();
		}
	}
}
