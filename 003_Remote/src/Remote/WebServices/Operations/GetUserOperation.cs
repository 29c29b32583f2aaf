/*
 * Fetches one user by id through an authenticated GET and registers the result with the user
 * manager, returning what AddUser gives as an IUser.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Users.Interfaces;
using Utils;

namespace Remote.WebServices.Operations
{
	[HttpPath("localhost", "/api/users/{$userID}"), HttpGET]
	public class GetUserOperation : CredentialedOperation<UserEntity>,
		IGetUserOperation
	{
		private readonly IUserManager userManager;

		[HttpUriSegment]
		private int userID;

		protected GetUserOperation(LoginToken loginToken, IPlayer loggedInUser, ILoginManager loginManager,
			SceneChangeManager sceneChangeManager, IUserManager userManager) : base(loginToken, loggedInUser,
			loginManager, sceneChangeManager)
		{
			this.userManager = userManager;
		}

		public int UserID
		{
			get => userID;
			set => userID = value;
		}

		/// <summary>
		/// Declared without override, so it hides the base Send. Only calls typed as this class get
		/// the IUser, which is made by passing the fetched entity to userManager.AddUser.
		/// </summary>
		public IPromise<IUser> Send()
		{
			return base.Send().Then(userEntity => userManager.AddUser(userEntity));
		}
	}
}
