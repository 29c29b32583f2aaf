/*
 * Runs the family-mode user picker. The view reports adding a user, removing one, logging one in
 * with or without a password, forgot credentials and create account. This controller turns each of
 * these into a call on FamilyModeController or FamilyLoginCommand, or into a change of popup
 * state. Every remote call blocks the UI with the shield and unblocks it on both success and
 * failure. Successful adds and removes show the picker again, and a successful login stores the
 * player and moves to LoginSuccess. Failures go through HandleError, except token errors at login.
 */
using System;
using Analytics;
using Commands;
using Events;
using I2.Loc;
using LoginScreen.Command;
using LoginScreen.LoginFlow.FamilyMode.Components;
using Remote;
using Remote.Family;
using RSG;
using UI;
using UI.BlockUI;
using UI.UIElements.Popup;
using Users.Interfaces;
using Debug = UnityEngine.Debug;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyUserPickerController : BaseLoginController<FamilyUserPickerView, BaseLoginView.Factory<FamilyUserPickerView>>, IPopupContentController
    {
        private readonly IAnalyticsManager analyticsManager;
        private readonly BigBearPopup.Factory bigBearPopUpFactory;
        private readonly IUIManager uiManager;
        private readonly FamilyUserBtn.Factory btnFactory;
        private readonly FamilyLoginCommand familyLoginCommand;
        private readonly FamilyModeController familyModeController;
        private readonly LoginExceptionNotifier loginExceptionNotifier;
        private readonly LoginScreenModel loginScreenModel;
        private readonly LoginPopupModel popupModel;
        private readonly UIShieldManager uiShield;

        public FamilyUserPickerController(BaseLoginView.Factory<FamilyUserPickerView> viewFactory,
            LoginPopupModel popupModel,
            FamilyModeController familyModeController, LoginScreenModel loginScreenModel,
            FamilyLoginCommand familyLoginCommand, LoginExceptionNotifier loginExceptionNotifier,
            BigBearPopup.Factory bigBearPopUpFactory,
            IUIManager uiManager, IAnalyticsManager analyticsManager, UIShieldManager uiShield)
            : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.familyModeController = familyModeController;
            this.loginScreenModel = loginScreenModel;
            this.familyLoginCommand = familyLoginCommand;
            this.loginExceptionNotifier = loginExceptionNotifier;
            this.bigBearPopUpFactory = bigBearPopUpFactory;
            this.uiManager = uiManager;
            this.analyticsManager = analyticsManager;
            this.uiShield = uiShield;
        }

        public override IPromise Show()
        {
            // Handlers are attached once the base show resolves, and the picker is then shown with
            // ShowUserPicker(true).
            return base.Show().Then(() =>
            {
                view.AddUserEvent += AddUser;
                view.RemoveUserWithoutPasswordEvent += OnRemoveUserWithoutPassword;
                view.PasswordSubmitEvent += OnPasswordSubmit;
                view.LoginUserEvent += OnLoginUser;
                view.ForgotCredentialsEvent += OnForgotCredentials;
                view.CreateAccountEvent += OnCreateAccount;
                view.ShowUserPicker(true);
            });
        }

        public override IPromise Hide()
        {
            // Detaching all six handlers before the base hide keeps them from piling up when Show
            // runs again.
            view.AddUserEvent -= AddUser;
            view.RemoveUserWithoutPasswordEvent -= OnRemoveUserWithoutPassword;
            view.PasswordSubmitEvent -= OnPasswordSubmit;
            view.LoginUserEvent -= OnLoginUser;
            view.ForgotCredentialsEvent -= OnForgotCredentials;
            view.CreateAccountEvent -= OnCreateAccount;
            return base.Hide();
        }

        private void OnCreateAccount(object sender, EventArgs e)
        {
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_TeacherOrStudent;
        }

        private void OnForgotCredentials(object sender, EventArgs e)
        {
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.ForgotPassword;
        }

        /// <summary>
        /// A direct pick logs in with the default empty password.
        /// </summary>
        private void OnLoginUser(object sender, FamilyUserStub e)
        {
            LoginUser(e);
        }

        private void OnPasswordSubmit(object sender, FamilyUserPickerView.PasswordRequest e)
        {
            // The request type chooses the action: any type other than Connect is treated as a
            // removal. Both actions work on the view's currently selected user, not on a user
            // carried in the request.
            if (e.RequestType == FamilyUserPickerView.PasswordRequestType.Connect)
            {
                LoginUser(view.SelectedUser, e.Password);
            }
            else
            {
                RemoveUser(view.SelectedUser, e.Password);
            }
        }

        /// <summary>
        /// The command's User and Password are set just before Execute, so each call overwrites the
        /// values left by the previous one.
        /// </summary>
        private void LoginUser(FamilyUserStub user, string password = "")
        {
            uiShield.BlockUi();
            
            this.familyLoginCommand.User = user;
            this.familyLoginCommand.Password = password;
            this.familyLoginCommand.Execute().Then((player =>
            {
                // On success, the player becomes the logged-in user for the login screen, the
                // popup moves to LoginSuccess and a login analytics event is sent.
                this.loginScreenModel.LoggedInUser = player;
                this.popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginSuccess;
                this.analyticsManager.SendUserLoginSuccessEvent(player);
                uiShield.UnblockUi();
            })).Catch((exception =>
            {
                uiShield.UnblockUi();
                if (exception is OAuthException oAuthException)
                {
                    // Expired, missing or invalid tokens clear the stub's RefreshToken, show the
                    // token error message and log the exception, then return, so HandleError never
                    // shows a second message for them.
                    if (oAuthException.OAuthErrorType == OAuthErrorType.TokenExpired ||
                        oAuthException.OAuthErrorType == OAuthErrorType.MissingToken ||
                        oAuthException.OAuthErrorType == OAuthErrorType.TokenInvalid)
                    {
                        //delete refresh token
                        user.RefreshToken = null;
                        //show popup_tablet telling that the user needs a new passcode
                        uiManager.ShowErrorMessage(
                            LocalizationManager.GetTranslation("420_family_refresh_token_invalid"),
                            WebExceptionButtons.Close);
                        Debug.LogException(oAuthException);
                        return;
                    }
                }

                // Every other failure, including other OAuth error types, goes to the shared
                // handler.
                HandleError(exception);
            }));
        }

        private void AddUser(object sender, string[] args)
        {
            uiShield.BlockUi();
            // args needs at least two entries; the first two are passed to AddUser in order.
            this.familyModeController.AddUser(args[0], args[1]).Then((() =>
            {
                // The picker is shown again only after the add resolves.
                this.view.ShowUserPicker(true);
                uiShield.UnblockUi();
            })).Catch((exception =>
            {
                uiShield.UnblockUi();
                HandleError(exception);
            }));
        }

        private void RemoveUser(FamilyUserStub viewSelectedUser, string password)
        {
            uiShield.BlockUi();
            // The user is identified to FamilyModeController by Username, along with the given
            // password, which is empty for a passwordless removal.
            this.familyModeController.RemoveUser(viewSelectedUser.Username, password).Then((() =>
            {
                this.view.ShowUserPicker(true);
                uiShield.UnblockUi();
            })).Catch((exception =>
            {
                uiShield.UnblockUi();
                HandleError(exception);
            }));
        }


        /// <summary>
        /// A DuplicateUserException gets its own popup built through the factory; any other error
        /// goes to the login notifier and is logged only if the notifier did not handle it.
        /// </summary>
        private void HandleError(Exception ex)
        {
            //if this was a duplicate user exception, let the user know that
            if (ex is DuplicateUserException)
            {
                this.bigBearPopUpFactory.Create(
                    LocalizationManager.GetTranslation("Error_DuplicateFamilyModeUser"), BearPopUp.BearType.Builder);
            }
            else
            {
                bool wasHandled = this.loginExceptionNotifier.NotifyUserOfLoginError(ex);
                if (!wasHandled)
                {
                    Debug.LogException(ex);
                    return;
                }
            }
        }

        private void OnRemoveUserWithoutPassword(object sender, FamilyUserStub e)
        {
            // Removes the view's selected user with an empty password.
            RemoveUser(view.SelectedUser, "");
        }
    }
}
