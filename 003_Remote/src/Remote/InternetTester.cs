/*
 * Decides how a login failure is shown to the user and whether the caller should treat it as
 * handled. NotifyUserOfLoginError picks a handler by exception type, and each handler opens a bear
 * popup with a localized message and returns the ignore flag. For web errors with status 0 or -1,
 * the answer comes back at once while InternetTester's health request runs, and the popup text is
 * chosen later from its result.
 */
using System;

using Commands.PromiseCommands.Interfaces;

using Events;

using hg.ApiWebKit;

using Remote.WebServices.Operations;

using RSG;
using UnityEngine;

using Zenject;

namespace Remote
{
	public class InternetTester : IPromiseCommand<bool>
	{
		private readonly HealthOperation healthOperation;
		private Promise<bool> internetTestPromise;
		private IPromise timerPromise;

		[Inject]
		public InternetTester(HealthOperation healthOperation)
		{
			this.healthOperation = healthOperation;
		}

		public IPromise<bool> Execute()
		{
			var healthPromise = new Promise<bool>();

			// Both callbacks resolve the promise, success with true and failure with false, so
			// Execute's promise carries the outcome as a value and the error callback never
			// rejects it.
			healthOperation.Send(
				null,
				(operation, response) => healthPromise.Resolve(true),
				(operation, response) => healthPromise.Resolve(false));

			return healthPromise;
		}

		/// <summary>
		/// Zenject factory; LoginExceptionNotifier creates a fresh tester for each check.
		/// </summary>
		public class Factory : PlaceholderFactory<InternetTester>
		{
		}
	}

	public class LoginExceptionNotifier
	{
		private readonly UI.UIElements.Popup.BigBearPopup.Factory bigBearPopUpFactory;
		private readonly InternetTester.Factory internetTesterFactory;

		public LoginExceptionNotifier(UI.UIElements.Popup.BigBearPopup.Factory bigBearPopUpFactory,
		                              InternetTester.Factory internetTesterFactory)
		{
			this.bigBearPopUpFactory = bigBearPopUpFactory;
			this.internetTesterFactory = internetTesterFactory;
		}

		// Notify user of login error and return whether the error should be ignored
		public bool NotifyUserOfLoginError(Exception ex)
		{
			// Order matters: the OAuth check comes before the general web-request check, so an
			// exception matching both gets the OAuth handling, and anything unmatched gets the
			// generic popup and false.
			if (ex is OAuthException oAuthEx)
				return HandleOAuthException(oAuthEx);

			if (ex is WebRequestException wrx)
				return HandleWebRequestException(wrx);

			if (ex is NoClassroomsException)
				return HandleNoClassroomsException();

			bigBearPopUpFactory.Create(I2.Loc.LocalizationManager.GetTranslation("Error_Generic_WithoutRetry"), UI.UIElements.Popup.BearPopUp.BearType.Builder);
			return false;
		}

		private bool HandleNoClassroomsException()
		{
			var message = I2.Loc.LocalizationManager.GetTranslation("error_teacher_noclassrooms");
			bigBearPopUpFactory.Create(message, UI.UIElements.Popup.BearPopUp.BearType.Builder);
			return true;
		}

		private bool HandleOAuthException(OAuthException oAuthEx)
		{
			// Starts true, and only the token-expired and invalid-credentials cases keep it; every
			// other OAuth error type sets it to false.
			var ignoreWebRequestException = true;
			string message;
			switch (oAuthEx.OAuthErrorType)
			{
				case OAuthErrorType.TokenRevoked:
					ignoreWebRequestException = false;
					message = I2.Loc.LocalizationManager.GetTranslation("error_oauth_revoked_refresh_token");
					break;
				case OAuthErrorType.TokenInvalid:
					ignoreWebRequestException = false;
					message = I2.Loc.LocalizationManager.GetTranslation("error_oauth_revoked_refresh_token");
					break;
				case OAuthErrorType.TokenExpired:
					message = I2.Loc.LocalizationManager.GetTranslation("error_oauth_expired_refresh_token");
					break;
				case OAuthErrorType.InvalidCredentials:
					message = I2.Loc.LocalizationManager.GetTranslation("Error_InvalidCredentials");
					break;
				case OAuthErrorType.InvalidClient:
					message = I2.Loc.LocalizationManager.GetTranslation("error_oauth_invalid_client");
					ignoreWebRequestException = false;
					break;
				// The catch all solution
				case OAuthErrorType.Generic:
				default:
					message = I2.Loc.LocalizationManager.GetTranslation("Error_Generic");
					ignoreWebRequestException = false;
					break;
			}

			bigBearPopUpFactory.Create(message, UI.UIElements.Popup.BearPopUp.BearType.Builder);
			return ignoreWebRequestException;
		}

		private bool HandleWebRequestException(WebRequestException wrx)
		{
			// Status 0 or -1 skips the error-type switch and runs a connectivity check instead.
			if (wrx.StatusCode == 0 || wrx.StatusCode == (hg.ApiWebKit.HttpStatusCode)(-1))
			{
				// If the health request succeeds, the credentials message is shown; if it fails,
				// the missing-connection message is shown. Both use the OldAnimated bear, and
				// failures inside the chain are only logged.
				internetTesterFactory.Create().Execute().Then(isConnection =>
				{
					if (isConnection)
					{
						var translatedString = I2.Loc.LocalizationManager.GetTranslation("Error_InvalidCredentials");
						bigBearPopUpFactory.Create(translatedString, UI.UIElements.Popup.BearPopUp.BearType.OldAnimated);
					}
					else
					{
						var translatedString = I2.Loc.LocalizationManager.GetTranslation("ConnectionManquante");
						bigBearPopUpFactory.Create(translatedString, UI.UIElements.Popup.BearPopUp.BearType.OldAnimated);
					}
				}).Catch(Debug.LogException);
				// Returns before the check finishes, so the caller sees true while the popup
				// appears later.
				return true;
			}

			// Starts false. The named error types set it true, as does a server-supplied localized
			// message, while the generic fallback leaves it false. Example: ErrorType
			// "UNAUTHORIZED" shows the invalid-credentials text and returns true.
			var ignoreWebRequestException = false;
			string message;
			switch (wrx.ErrorType)
			{
				case "OBSOLETE_VERSION":
					message = I2.Loc.LocalizationManager.GetTranslation("Error_ObsoleteVersion");
					ignoreWebRequestException = true;
					break;
				case "BAD_REQUEST":
				case "INVALID_CREDENTIALS":
				case "RESOURCE_NOT_FOUND":
				case "ACCESS_DENIED":
				case "UNAUTHORIZED":
					message = I2.Loc.LocalizationManager.GetTranslation("Error_InvalidCredentials");
					ignoreWebRequestException = true;
					break;
				default:
					if (!string.IsNullOrEmpty(wrx.LocalizedMessage))
					{
						message = wrx.LocalizedMessage;
						ignoreWebRequestException = true;
					}
					else
					{
						message = I2.Loc.LocalizationManager.GetTranslation("Error_Generic");
					}

					break;
			}

			bigBearPopUpFactory.Create(message, UI.UIElements.Popup.BearPopUp.BearType.Builder);
			return ignoreWebRequestException;
		}
	}
}
