/*
 * Checks a classroom code typed into an IClassroomCodeView against the server and reports the
 * outcome through three events. Show subscribes to the view's events and Hide removes them, so
 * each Show must be matched by one Hide or every handler runs twice. Editing resets the cached
 * result and cancels any pending check. Finishing an edit of at least five characters, or pressing
 * confirm, starts a check through the shared validityCheckPromise. A successful check marks the
 * code valid and raises ClassroomVerifiedEvent; on confirm, ClassroomConfirmedEvent follows.
 */
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using UI;
using UI.UIElements.Popup;
using Utils;
using I2.Loc;
using UnityEngine;
using System;
using Zenject;

namespace LoginScreen.LoginFlow.ClassroomCode
{
	public class ClassroomCodeController : IPopupContentController
	{
		/// <summary>
		/// Zenject factory that builds a controller bound to the view passed to Create.
		/// </summary>
		public class Factory : PlaceholderFactory<IClassroomCodeView, ClassroomCodeController>
		{
		}

		/// <summary>
		/// Minimum code length before a check runs or confirm is enabled; with five, "abcd" is too
		/// short and "abcde" passes.
		/// </summary>
		const int MIN_PASSWORD_LENGTH = 5;

		private readonly IUIManager uiManager;
		private readonly IVerifyClassroomCodeOperation verifyClassroomCodeOperation;
        private readonly IClassroomCodeView view;

        /// <summary>
        /// Caches a successful check for the current text, so a second check or confirm needs no
        /// new request; OnValueChanged clears it on every edit.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// The check in flight, shared by callers while pending; CancelCheck nulls it so that late
        /// replies to an older request can be told apart.
        /// </summary>
        private Promise validityCheckPromise;

		public ClassroomCodeController (IClassroomCodeView view,
			IVerifyClassroomCodeOperation verifyClassroomCodeOperation,
			IUIManager uiManager
		)
        {
			this.verifyClassroomCodeOperation = verifyClassroomCodeOperation;
			this.uiManager = uiManager;
            
            this.view = view;
        }

		public IPromise Show ()
		{
			view.GoBackEvent += OnGoBack;
			view.ClassroomConfirmed += ViewOnClassroomConfirmed;
			view.EditingStarted += OnEditingStarted;
			view.EditingFinished += OnEditingFinished;
			view.ValueChangedEvent += OnValueChanged;
            return PromiseUtil.Resolve();
		}

		public IPromise Hide ()
		{
			view.GoBackEvent -= OnGoBack;
			view.ClassroomConfirmed -= ViewOnClassroomConfirmed;
			view.EditingStarted -= OnEditingStarted;
			view.EditingFinished -= OnEditingFinished;
			view.ValueChangedEvent -= OnValueChanged;
            return PromiseUtil.Resolve();
        }

		public event EventHandler<VerifyClassroomResponse> ClassroomVerifiedEvent;

		public event EventHandler ClassroomConfirmedEvent;

		public event EventHandler GoBackEvent;

		/// <summary>
		/// Returns at once when the code is already known valid, and joins a pending check rather
		/// than sending a second request.
		/// </summary>
		private IPromise CheckValidity (string classroomCode)
        {
			if (isValid)
			{
				view.ShowCorrectTick();
                return PromiseUtil.Resolve();
			}
			if (validityCheckPromise != null && validityCheckPromise.CurState == PromiseState.Pending)
			{
				return validityCheckPromise;
			}
			validityCheckPromise = new Promise();
			// Captured so the callbacks can tell whether this check was cancelled or replaced
			// before the reply arrived.
			var checkPromise = validityCheckPromise;
            
			view.InputEnabled = false;
			verifyClassroomCodeOperation.ShowSpinner = false;
			verifyClassroomCodeOperation.IsFull = true;
			verifyClassroomCodeOperation.ClassroomCode = classroomCode;
            verifyClassroomCodeOperation.Send()
				.Then(entity =>
				{
					view.InputEnabled = true;
					// Input is restored first so that a cancelled request still unlocks the field;
					// a stale reply changes nothing else.
					if (checkPromise != validityCheckPromise) { return; }
					view.ShowCorrectTick();
					view.ConfirmBtnEnabled = true;
					isValid = true;
                    if (ClassroomVerifiedEvent != null) { ClassroomVerifiedEvent (this, entity); }
                    checkPromise.Resolve();
				})
				.Catch(ex =>
				{
					view.InputEnabled = true;
					// Cancellation has already rejected the promise, so nothing is shown or
					// logged.
					if (ex is Events.UserDenyException) {
						return;
					}
					if (checkPromise != validityCheckPromise) { return; }
					
					isValid = false;
					view.ShowIncorrectCross();
					view.ConfirmBtnEnabled = false;
					var wrEx = ex as Events.WebRequestException;
					// A 404 is an expected answer for an unknown code and is not logged; every
					// other failure is.
					if (wrEx == null || (int)wrEx.StatusCode != 404)
					{
						Debug.LogException(ex);
					}
					validityCheckPromise.Reject(ex);
					var webEx = ex as Events.WebRequestException;
					if (webEx != null)
					{
						// Only these two status and error-type pairs get a popup; other failures
						// just show the cross and disable confirm.
						if ((int)webEx.StatusCode == 404 && webEx.ErrorType == "RESOURCE_NOT_FOUND")
						{
							uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("create_account_classroom_not_found"), BearPopUp.BearType.OldAnimated);
						}
						else
						{
							if ((int)webEx.StatusCode == 401 && webEx.ErrorType == "NO_LICENCE_FOUND")
							{
								uiManager.ShowBigBearPopUp(LocalizationManager.GetTranslation("create_account_no_seat_left"), BearPopUp.BearType.OldAnimated);
							}
						}
					}
				});
		    return validityCheckPromise;
		}

		private void CancelCheck ()
		{
			// Nothing to cancel when no check was started or it has already settled.
			if (validityCheckPromise == null || validityCheckPromise.CurState != PromiseState.Pending)
			{
				return;
			}
			// Rejecting with UserDenyException lets the waiting confirm handler end silently, and
			// nulling the field makes the request's callbacks treat its reply as stale.
			validityCheckPromise.Reject(new Events.UserDenyException());
            validityCheckPromise = null;
		}

		private void OnEditingStarted (object sender, EventArgs e)
		{
			view.HideSpinner();
            CancelCheck ();
		}

		private void OnEditingFinished (object sender, EventArgs e)
		{
			if (view.ClassroomCode.Length < MIN_PASSWORD_LENGTH)
			{
				return;
			}
			view.ShowSpinner();
			CheckValidity(view.ClassroomCode);
		}

		private void OnValueChanged (object sender, EventArgs e)
		{
			isValid = false;
			// Enabled for five or more characters, the same bound as MIN_PASSWORD_LENGTH; this
			// only enables the button, the server check still decides.
			view.ConfirmBtnEnabled = view.ClassroomCode.Length > MIN_PASSWORD_LENGTH - 1;
		}

		private void ViewOnClassroomConfirmed (object sender, EventArgs e)
		{
			var errorMessage = string.Empty;
			// Reuses a pending or cached result, so pressing confirm after a successful check
			// raises ClassroomConfirmedEvent without a new request.
			CheckValidity(view.ClassroomCode)
				.Then(() =>
				{
					if (ClassroomConfirmedEvent != null) { ClassroomConfirmedEvent(this, EventArgs.Empty); }
				})
				.Catch(exception =>
				{
					// These exceptions end silently; a cancelled check also ends with an empty
					// message, since UserDenyException is not a WebRequestException.
					if (exception is Events.DuplicateWebRequestException) {
						return;
					}
					if (exception is InvalidOperationException) {
						return;
					}
					var webEx = exception as Events.WebRequestException;
					if (webEx != null)
					{
						if (webEx.ErrorType == "RESOURCE_NOT_FOUND")
						{
							errorMessage += LocalizationManager.GetTranslation("create_account_classroom_not_found");
						}
						else
						{
							if (webEx.ErrorType == "NO_LICENCE_FOUND")
							{
								errorMessage += LocalizationManager.GetTranslation("create_account_no_seat_left");
							}
						}
					}
					if (!string.IsNullOrEmpty(errorMessage))
					{
						uiManager.ShowBigBearPopUp(errorMessage, BearPopUp.BearType.OldAnimated);
					}
				})
				.Catch(Debug.LogException);
		}

		private void OnGoBack (object sender, EventArgs e)
		{
			if (GoBackEvent != null) { GoBackEvent(this, EventArgs.Empty); }
		}
	}
}
