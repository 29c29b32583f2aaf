/*
 * Submits the collected sign-up data and reacts to the result. On confirm it sends a signup
 * request built from CreateAccountModel. On success it optionally registers the credentials with
 * family mode and moves the popup to the finish step. On failure the request resolves false and
 * shows a localized popup only for recognized server error types. A flag blocks a second request
 * while one is in flight.
 */
using System;
using I2.Loc;
using Remote.Family;
using UI;
using UI.UIElements.Popup;
using Events;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;
using Debug = UnityEngine.Debug;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentSaveCredentialsController : BaseLoginController<CreateStudentSaveCredentialsView, BaseLoginView.Factory<CreateStudentSaveCredentialsView>>,
        IPopupContentController
    {
        private readonly CreateAccountModel createAccountModel;
        private readonly LoginPopupModel popupModel;
        private readonly ISignupOperation signupOperation;
        private readonly IUIManager uiManager;
        private readonly FamilyModeController familyModeController;
        private readonly FamilyModeModel familyModeModel;

        /// <summary>
        /// True from just before Send until the request promise settles; Finally clears it after
        /// both success and failure.
        /// </summary>
        private bool isCreatingAccount;

        public CreateStudentSaveCredentialsController(BaseLoginView.Factory<CreateStudentSaveCredentialsView> viewFactory,
                                                      FamilyModeModel familyModeModel,
                                                      FamilyModeController familyModeController,
                                                      LoginPopupModel popupModel,
                                                      CreateAccountModel createAccountModel,
                                                      ISignupOperation signupOperation, IUIManager uiManager) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.createAccountModel = createAccountModel;
            this.signupOperation = signupOperation;
            this.uiManager = uiManager;
            this.familyModeController = familyModeController;
            this.familyModeModel = familyModeModel;
        }

        public override IPromise Show()
        {
            return base.Show().Then(() =>
            {
                view.ConfirmClick += OnConfirmClick;
                view.GoBackClick += OnGoBackClick;
            });
        }

        public override IPromise Hide()
        {
            view.ConfirmClick -= OnConfirmClick;
            view.GoBackClick -= OnGoBackClick;
            return base.Hide();
        }

        private void OnGoBackClick(object sender, EventArgs e)
        {
            popupModel.GoBack();
        }

        private void OnConfirmClick(object sender, EventArgs e)
        {
            CreateAccount().Then(result =>
            {
                // Family-mode registration happens only after a successful signup and before the
                // state change. A false result leaves the popup on this step.
                if (result && familyModeModel.Enabled)
                {
                    familyModeController.AddUser(createAccountModel.Username, createAccountModel.Password);
                }
                if (result)
                {
                    popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_Finish;
                }
            }).Catch(Debug.LogException);
        }

        private IPromise<bool> CreateAccount()
        {
            // A click during a pending request resolves false at once, so the caller neither adds
            // a family user nor changes state.
            if (isCreatingAccount)
            {
                return Utils.PromiseUtil.Resolve(false);
            }
            // Classroom must already have been set by the connect step, because its ID is read
            // here directly.
            signupOperation.SetRequestBody(createAccountModel.Username, createAccountModel.Password, createAccountModel.DisplayName, createAccountModel.Classroom.ClassroomID);
            isCreatingAccount = true;
            // The returned token is discarded; success is reduced to true.
            return signupOperation.Send()
                .Then(token => true)
                .Catch(exception =>
                {
                    var error = string.Empty;
                    switch (exception)
                    {
                        case DuplicateWebRequestException _:
                        case InvalidOperationException _:
                            // Ignore. Silent error
                            return false;
                        // Each known ErrorType adds a message prefixed with a br line break. Any
                        // other error type, or any other exception kind, leaves error empty and
                        // ends silently with false.
                        case WebRequestException webException:
                        {
                            if (webException.ErrorType == "USERNAME_NOT_AVAILABLE")
                            {
                                error += "<br>" + LocalizationManager.GetTranslation("create_account_username_not_available");
                            }
                            else if (webException.ErrorType == "RESOURCE_NOT_FOUND")
                            {
                                error += "<br>" + LocalizationManager.GetTranslation("create_account_classroom_not_found");
                            }
                            else if (webException.ErrorType == "NO_LICENCE_FOUND")
                            {
                                error += "<br>" + LocalizationManager.GetTranslation("create_account_no_seat_left");
                            }

                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(error))
                    {
                        // The general error heading goes in front, so one popup reads heading,
                        // line break, then the specific reason.
                        var errorMessage = error.Insert(0, LocalizationManager.GetTranslation("create_account_web_error"));
                        uiManager.ShowBigBearPopUp(errorMessage, BearPopUp.BearType.OldAnimated);
                    }
                    // The exception is swallowed here, so for these failures the returned promise
                    // resolves false rather than rejecting.
                    return false;
                }).Finally(() => { isCreatingAccount = false; });
        }
    }
}
