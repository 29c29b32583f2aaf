/*
 * Drives the student username step of account creation: the name must be lowercase letters and
 * digits, at least five characters long, and free on the server. The local checks run silently on
 * each edit and with popups on confirm. Only confirm asks the server, through a single shared
 * promise that starting a new edit cancels. When the name is free it is stored in
 * CreateAccountModel and the popup moves to the student password state. Handlers are attached
 * after the base Show resolves and removed in Hide.
 */
using LoginScreen.LoginFlow.ClassroomCode;
using Remote;
using Remote.WebServices.Operations;
using System;
using System.Text.RegularExpressions;
using UI;
using UI.UIElements.Popup;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public class CreateStudentUsernameController : BaseLoginController<CreateStudentUsernameView, BaseLoginView.Factory<CreateStudentUsernameView>>, IPopupContentController
	{
		private const int MIN_USERNAME_LENGTH = 5;

		private readonly CreateAccountModel createAccountModel;
		private readonly LoginPopupModel popupModel;
		private readonly IUIManager uiManager;
		private readonly IVerifyUsernameOperation verifyUsernameOperation;

		/// <summary>
		/// Pending server availability check, shared by repeated calls until it settles;
		/// cancellation clears it.
		/// </summary>
		private RSG.Promise<bool> validityCheckPromise;

		public CreateStudentUsernameController (
			BaseLoginView.Factory<CreateStudentUsernameView> viewFactory,
			LoginPopupModel popupModel,
			CreateAccountModel createAccountModel,
			IVerifyUsernameOperation verifyUsernameOperation,
			IUIManager uiManager
		) : base(viewFactory)
		{
			this.popupModel = popupModel;
			this.createAccountModel = createAccountModel;
			this.verifyUsernameOperation = verifyUsernameOperation;
			this.uiManager = uiManager;
		}

		public override RSG.IPromise Show ()
		{
			if (view != null)
			{
				// Restores a username entered earlier in this flow when the view already exists.
				view.Username = createAccountModel.Username;
			}
			return base.Show()
				.Then(() =>
				{
					view.EditingStarted += OnEditingStarted;
					view.EditingFinished += OnEditingFinished;
					view.ValueChangedEvent += OnValueChanged;
					view.UsernameConfirmed += OnConfirmClick;
					view.GoBackEvent += OnGoBackEvent;
				});
		}

		public override RSG.IPromise Hide ()
		{
			view.EditingStarted -= OnEditingStarted;
			view.EditingFinished -= OnEditingFinished;
			view.ValueChangedEvent -= OnValueChanged;
			view.UsernameConfirmed -= OnConfirmClick;
			view.GoBackEvent -= OnGoBackEvent;
			return base.Hide();
		}

		/// <summary>
		/// Matches the lowercased text against letters a-z and digits: "Abc12" passes as "abc12",
		/// while "ab_12" fails. The empty string matches, leaving it to CheckLength to reject.
		/// </summary>
		bool CheckValidity (bool showError)
		{
			if (new Regex("^[a-z0-9]*$").IsMatch(view.Username))
			{
				return true;
			}
			if (showError)
			{
				uiManager.ShowBigBearPopUp(I2.Loc.LocalizationManager.GetTranslation("formError_username_alphanumeric"), BearPopUp.BearType.OldAnimated);
			}
			view.ShowIncorrectCross();
			return false;
		}

		/// <summary>
		/// On failure both checks show the cross, and they show a popup only when showError is set.
		/// </summary>
		bool CheckLength (bool showError)
		{
			if (view.Username.Length >= MIN_USERNAME_LENGTH)
			{
				return true;
			}
			if (showError)
			{
				uiManager.ShowBigBearPopUp(I2.Loc.LocalizationManager.GetTranslation("formError_username_length"), BearPopUp.BearType.OldAnimated);
			}
			view.ShowIncorrectCross();
			return false;
		}

		/// <summary>
		/// Settles to false rather than rejecting, so callers only need the boolean; Finally
		/// re-enables input in every case.
		/// </summary>
		private RSG.IPromise<bool> CheckAvailability ()
		{
			view.InputEnabled = false;
			view.ShowSpinner();
			return CheckAvailabilityOnServer(view.Username)
				.Then(available =>
				{
					if (available)
					{
						view.ShowCorrectTick();
					}
					else
					{
						view.ShowIncorrectCross();
						ShowNotAvailableErrorMessage();
					}
					return available;
				})
				.Catch(ex =>
				{
					// A cancelled check yields false without logging; any other error is logged
					// and also yields false.
					if (ex is Events.UserDenyException)
					{
						return false;
					}
					UnityEngine.Debug.LogException(ex);
					return false;
				})
				.Finally(() =>
				{
					view.InputEnabled = true;
				});
		}

		private void ShowNotAvailableErrorMessage ()
		{
			uiManager.ShowBigBearPopUp(I2.Loc.LocalizationManager.GetTranslation("create_account_username_taken"), BearPopUp.BearType.OldAnimated);
		}

		private RSG.IPromise<bool> CheckAvailabilityOnServer (string username)
		{
			// Joins a pending check instead of sending another request.
			if (validityCheckPromise != null && validityCheckPromise.CurState == RSG.PromiseState.Pending)
			{
				return validityCheckPromise;
			}
			var promise = new RSG.Promise<bool>();
			validityCheckPromise = promise;
			verifyUsernameOperation.ShowSpinner = false;
			verifyUsernameOperation.Username = username;
			verifyUsernameOperation.Send()
				.Then(entity =>
				{
					// Cancellation may already have rejected this promise, so it is not settled a
					// second time.
					if (promise.CurState == RSG.PromiseState.Pending)
					{
						promise.Resolve(entity.Available);
					}
				})
				.Catch(ex =>
				{
					if (promise.CurState == RSG.PromiseState.Pending)
					{
						promise.Reject(ex);
					}
				});
			return validityCheckPromise;
		}

		private void CancelCheckAvailabilityOnServer ()
		{
			if (validityCheckPromise == null || validityCheckPromise.CurState != RSG.PromiseState.Pending)
			{
				return;
			}
			validityCheckPromise.Reject(new Events.UserDenyException());
			validityCheckPromise = null;
		}

		void OnConfirmClick (object sender, EventArgs e)
		{
			// The || stops at the first failure, so at most one error popup appears.
			bool invalid = !CheckValidity(true) || !CheckLength(true);
			if (invalid)
			{
				return;
			}
			CheckAvailability()
				.Then(available =>
				{
					// Also taken when the check failed or was cancelled, which leaves the user on
					// this step.
					if (!available)
					{
						return;
					}
					createAccountModel.Username = view.Username;
					popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_Password;
				})
				.Catch(UnityEngine.Debug.LogException);
		}

		void OnEditingStarted (object sender, EventArgs e)
		{
			view.HideSpinner();
			CancelCheckAvailabilityOnServer();
		}

		void OnEditingFinished (object sender, EventArgs e)
		{
			// A failed check shows the cross itself, so only success needs the tick here.
			bool valid = CheckValidity(false) && CheckLength(false);
			if (valid)
			{
				view.ShowCorrectTick();
			}
		}

		void OnValueChanged (object sender, EventArgs e)
		{
			view.HideSpinner();
			// CheckLength also shows the cross while the text has fewer than five characters.
			view.ConfirmBtnEnabled = CheckLength(false);
		}

		void OnGoBackEvent (object sender, EventArgs e)
		{
			popupModel.GoBack();
		}
	}
}
