/*
 * Runs user sign-in and keeps the session state. Credential, auth-code and family logins chain
 * three requests: an access token command, then a login token stored in the shared LoginToken,
 * then the user's own record, which ProcessUser turns into a player, marks as logged in and
 * announces through OnLogin; the support login skips the login-token step. Demo and guest logins
 * create their player locally and resolve at once. Tick logs the user out after thirty minutes
 * without input reported by UserInteractionDetector, and Logout clears the token and raises
 * OnLogout.
 */
using System;


using Demo;
using Demo.Service;

using Events;

using Guest.Service;

using JetBrains.Annotations;

using Remote.Family;
using Remote.WAKExtensions.OAuth2;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;

using RSG;

using UI.UIElements;

using UnityEngine;
using UnityEngine.CrashReportHandler;

using Utils;

using Users;
using Users.Interfaces;

using Zenject;

using Random = System.Random;

namespace Remote
{
	public class LoginManager : ILoginManager, ITickable, IDisposable
	{
		/// <summary>
		/// Seconds; compared against the time since lastInteraction in Tick.
		/// </summary>
		private const double LOGIN_TIMEOUT = 1800; // 30 minutes

		private readonly AccessTokenInterceptor accessTokenInterceptor;
		private readonly DemoManager demoManager;
		private readonly DemoStudent.Factory demoStudentFactory;
		private readonly FamilyGetAccessTokenCommand.Factory familyLoginFactory;
		private readonly GetAccessTokenFromCredentialsCommand.Factory getAccessTokenFromCredentialsFactory;
		private readonly GetAccessTokenFromAuthCodeCommand.Factory getAccessTokenFromAuthCodeFactory;
		private readonly IGetLoginTokenOperation getLoginTokenOperation;
		private readonly GuestUser.Factory guestUserFactory;
		private readonly LoginToken loginToken;
		private readonly IGetMyUserOperation myUserOperation;
		private readonly User.Factory playerFactory;
		private readonly SupportGetAccessTokenCommand.Factory supportUserTokenCommandFactory;
		private readonly IUpdateMyUserOperation updateUserOperation;
		private readonly UserInteractionDetector userInteractionDetector;

		/// <summary>
		/// Updated on every interaction event; set at construction, so the timeout counts from
		/// creation until the first input.
		/// </summary>
		private DateTime lastInteraction = DateTime.Now;

		private bool requestPending;

		[Inject]
		public LoginManager(LoginToken loginToken,
		                    IGetMyUserOperation myUserOperation,
		                    IUpdateMyUserOperation updateUserOperation,
		                    IGetLoginTokenOperation getLoginTokenOperation,
		                    User.Factory playerFactory,
		                    DemoStudent.Factory demoStudentFactory,
		                    GuestUser.Factory guestUserFactory,
		                    AccessTokenInterceptor accessTokenInterceptor,
		                    DemoManager demoManager,
		                    UserInteractionDetector userInteractionDetector,
		                    FamilyGetAccessTokenCommand.Factory familyLoginFactory,
		                    GetAccessTokenFromCredentialsCommand.Factory getAccessTokenFromCredentialsFactory,
		                    GetAccessTokenFromAuthCodeCommand.Factory getAccessTokenFromAuthCodeFactory,
		                    [InjectOptional] SupportGetAccessTokenCommand.Factory supportUserTokenCommandFactory)
		{
			this.getAccessTokenFromCredentialsFactory = getAccessTokenFromCredentialsFactory;
			this.getAccessTokenFromAuthCodeFactory = getAccessTokenFromAuthCodeFactory;
			this.myUserOperation = myUserOperation;
			this.updateUserOperation = updateUserOperation;
			this.playerFactory = playerFactory;
			this.demoStudentFactory = demoStudentFactory;
			this.guestUserFactory = guestUserFactory;
			this.familyLoginFactory = familyLoginFactory;
			this.loginToken = loginToken;
			this.getLoginTokenOperation = getLoginTokenOperation;
			this.accessTokenInterceptor = accessTokenInterceptor;
			this.userInteractionDetector = userInteractionDetector;
			this.demoManager = demoManager;
			this.supportUserTokenCommandFactory = supportUserTokenCommandFactory;

			// Every frame with input resets the idle timer; Dispose removes this handler.
			this.userInteractionDetector.UserInteractionDetected += OnUserInteractionDetected;
		}

		/// <summary>
		/// Guards the networked login paths. Setting it to true while it is already true throws
		/// DuplicateWebRequestException synchronously, before any promise is returned, and each
		/// chain resets it to false in Finally whether it succeeded or failed.
		/// </summary>
		private bool RequestPending
		{
			get => requestPending;
			set
			{
				if (value && requestPending)
				{
					throw new DuplicateWebRequestException(
					                                       "We currently only support one WebRequest of each type at a time");
				}

				requestPending = value;
			}
		}

		public void Dispose()
		{
			userInteractionDetector.UserInteractionDetected -= OnUserInteractionDetected;
		}

		public event EventHandler<EventArgs<IPlayer>> OnLogin;
		public event EventHandler OnLogout;

		public IPromise<IPlayer> AuthenticateSupportUser(string supportUsername,
		                                                 string supportPassword,
		                                                 string targetUsername)
		{
			// The session counts as logged out until ProcessUser sets LoggedIn after the user
			// record arrives.
			LoggedIn = false;
			RequestPending = true;
			return supportUserTokenCommandFactory.Create(supportUsername, supportPassword, targetUsername)
			                                     .Execute()
			                                     .Then(token =>
			                                     {
				                                     // The token value is not used here, and unlike the
				                                     // other networked logins no login token is fetched
				                                     // on this path.
				                                     return GetUser();
			                                     })
			                                     .Finally(() =>
			                                     {
				                                     RequestPending = false;
			                                     });
		}

		public bool LoggedIn { get; private set; }

		public string LoginToken => loginToken.Token;

		public IPromise<IPlayer> AuthenticateUser(string username, string password)
		{
			LoggedIn = false;
			RequestPending = true;
			return getAccessTokenFromCredentialsFactory.Create(username, password)
			                                           .Execute()
			                                           .Then(token =>
			                                           {
				                                           // Runs only after the access token command resolves;
				                                           // a rejection at any step skips the later Then calls
				                                           // and reaches the caller after Finally.
				                                           return GetLoginToken();
			                                           }) // step required to get login Token for API v2
			                                           .Then(() => { return GetUser(); })
			                                           .Finally(() =>
			                                           {
				                                           RequestPending = false;
			                                           });
		}

		public IPromise<IPlayer> AuthenticateUserWithAuthCode(string authCode, string redirectURI)
		{
			LoggedIn = false;
			RequestPending = true;
			return getAccessTokenFromAuthCodeFactory.Create(authCode, redirectURI)
			                                        .Execute()
			                                        .Then(token =>
			                                        {
				                                        return GetLoginToken();
			                                        }) // step required to get login Token for API v2
			                                        .Then(() => { return GetUser(); })
			                                        .Finally(() =>
			                                        {
				                                        RequestPending = false;
			                                        });
		}

		public IPromise<IPlayer> AuthenticateFamilyUser(FamilyUserStub userStub,
		                                                string password = "")
		{
			LoggedIn = false;
			RequestPending = true;
			// Same three-step chain as AuthenticateUser, starting from a family user stub; the
			// password defaults to empty.
			return familyLoginFactory.Create(userStub, password).Execute().Then(token =>
			{
				return GetLoginToken();
			}) // step required to get login Token for API v2
			                         .Then(() => GetUser())
			                         .Finally(() =>
			                         {
				                         RequestPending = false;
			                         });
		}

		public IPromise<DemoStudent> AuthenticateDemo()
		{
			var student = demoStudentFactory.Create();
			// No request and no RequestPending guard here: the demo student is created locally,
			// and LoggedIn is set before StartDemo and the OnLogin event.
			LoggedIn = true;
			// Demo.DemoManager listens to this event.
			demoManager.StartDemo();
			OnLogin?.Invoke(this, new EventArgs<IPlayer>(student));
			return PromiseUtil.Resolve(student);
		}

		public IPromise<GuestUser> AuthenticateGuest(int classroomID, string classroomCode)
		{
			// Guest login is local too: the player is built from the classroom code and ID and
			// returned as an already resolved promise.
			var guestUser = guestUserFactory.Create(classroomCode, classroomID);
			LoggedIn = true;
			OnLogin?.Invoke(this, new EventArgs<IPlayer>(guestUser));
			return PromiseUtil.Resolve(guestUser);
		}

		public void Logout()
		{
			LoggedIn = false;
			// Stopping demo mode only when it is active lets Logout serve demo, guest and
			// networked sessions alike.
			if (demoManager.DemoMode)
			{
				demoManager.StopDemo();
			}

			loginToken.Clear();
			accessTokenInterceptor.Resume(true);

			// Raised last, after the token is cleared; SceneChangeManager handles it by loading
			// the login screen without the user binding.
			OnLogout?.Invoke(this, EventArgs.Empty);
		}

		// Maps to the Sync Student User endpoint
		public IPromise<UserEntity> UpdateUser(IPlayer user)
		{
			// Rejects instead of throwing, so callers receive the failure through the promise.
			if (!LoggedIn)
				return PromiseUtil.Reject<UserEntity>(new ApplicationException(
				                                                               "Cannot update user, no users have logged in yet"));

			if (user is DemoStudent)
			{
				// Demo user, so return a resolved promise
				return PromiseUtil.Resolve(user.UserEntity);
			}

			// The shared operation object carries the entity, so it is assigned immediately before
			// Send.
			updateUserOperation.UserEntity = user.UserEntity;
			return updateUserOperation.Send();
		}

		public void Tick()
		{
			if (!LoggedIn)
				return;

			// Example: with the last input 1801 seconds ago, the difference exceeds 1800 and
			// Logout runs; at exactly 1800 seconds it does not, since the test is strictly
			// greater.
			if ((DateTime.Now - lastInteraction).TotalSeconds > LOGIN_TIMEOUT)
				Logout();
		}

		private void OnUserInteractionDetected(object sender, EventArgs e)
		{
			lastInteraction = DateTime.Now;
		}
		
		private IPromise<IPlayer> GetUser()
		{
			// Fetches the signed-in user's record and turns it into a player.
			return myUserOperation.Send().Then(user => { return ProcessUser(user); });
		}

		private IPromise GetLoginToken()
		{
			// Stores the fetched token and revoked flag in the injected LoginToken, which the
			// LoginToken property reads.
			return getLoginTokenOperation.Send().Then(token => { loginToken.FromEntity(token); });
		}

		private IPromise<IPlayer> ProcessUser(UserEntity userEntity)
		{
			// Set before OnLogin fires, so handlers already see the user as logged in.
			LoggedIn = true;

			// Tags crash reports with the user's ID.
			CrashReportHandler.SetUserMetadata("Jalnorex - UserID", userEntity.ID.ToString());

			var player = playerFactory.Create(userEntity);
			OnLogin?.Invoke(this, new EventArgs<IPlayer>(player));
			return PromiseUtil.Resolve<IPlayer>(player);
		}
	}

	/// <summary>
	/// Holds the login token and revoked flag from the last fetch; Logout calls Clear to return
	/// both to their empty state.
	/// </summary>
	public class LoginToken
	{
		public bool Revoked { get; private set; }

		public string Token { get; private set; }

		public void FromEntity(LoginTokenEntity entity)
		{
			Token = entity.Token;
			Revoked = entity.Revoked;
		}

		public void Clear()
		{
			Revoked = false;
			Token = null;
		}
	}

	/// <summary>
	/// Scene component that raises UserInteractionDetected on each frame with key, touch, scroll or
	/// pointer movement; LoginManager uses it to reset its idle timer.
	/// </summary>
	public class UserInteractionDetector : MonoBehaviour
	{
		/// <summary>
		/// Pointer position from the previous frame; it starts at zero, so a pointer away from the
		/// origin counts as movement on the first Update.
		/// </summary>
		private Vector3 mousePosition = new Vector3();

		public event EventHandler UserInteractionDetected;

		public void Update()
		{
			var interactionDetected = Input.anyKey ||
			                          Input.touchCount > 0 ||
			                          Input.mouseScrollDelta != Vector2.zero ||
			                          Input.mousePosition != mousePosition;

			// Stored after the comparison, so the next frame compares against this one.
			mousePosition = Input.mousePosition;

			// only an event if an interaction is detected
			if (interactionDetected)
				UserInteractionDetected?.Invoke(this, EventArgs.Empty);
		}
	}
}
