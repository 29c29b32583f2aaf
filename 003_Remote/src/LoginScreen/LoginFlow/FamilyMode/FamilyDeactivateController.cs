/*
 * Runs the popup step that checks a manager sign-in before family mode is switched off. Show wires
 * the view's login, forgot-credentials and back events once the base show resolves, and Hide
 * unwires them and logs out. A login submit runs LoginCommand with the typed credentials: a
 * manager account moves the view to its deactivated panel, and any other account gets an error
 * popup and is logged out. Going back calls DisableFamilyMode and returns the popup to LoginStart.
 */
using System;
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
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyDeactivateController : BaseLoginController<FamilyDeactivateView, BaseLoginView.Factory<FamilyDeactivateView>>, IPopupContentController
    {
        private readonly FamilyModeController familyModeController;
        private readonly LoginCommand loginCommand;
        private readonly LoginExceptionNotifier loginExceptionNotifier;
        private readonly ILoginManager loginManager;
        private readonly LoginPopupModel popupModel;
        private readonly LoginScreenModel screenModel;
        private readonly IUIManager uiManager;
        private readonly UIShieldManager uiShield;

        public FamilyDeactivateController(BaseLoginView.Factory<FamilyDeactivateView> viewFactory,
            LoginPopupModel popupModel,
            FamilyModeController familyModeController,
            LoginCommand loginCommand, LoginScreenModel screenModel, IUIManager uiManager,
            LoginExceptionNotifier loginExceptionNotifier, ILoginManager loginManager, UIShieldManager uiShield)
            : base(viewFactory)
        {
            this.screenModel = screenModel;
            this.uiManager = uiManager;
            this.loginCommand = loginCommand;
            this.popupModel = popupModel;
            this.familyModeController = familyModeController;
            this.loginExceptionNotifier = loginExceptionNotifier;
            this.loginManager = loginManager;
            this.uiShield = uiShield;
        }

        public override IPromise Show()
        {
            // Subscribing inside Then means the handlers are attached only after the base show has
            // completed.
            return base.Show().Then(() =>
            {
                view.LoginSubmitEvent += OnLogin;
                view.ForgotCredentialsEvent += OnForgetPassword;
                view.BackToMenuEvent += OnBackToMenu;
            });
        }

        public override IPromise Hide()
        {
            // Logging out first ends any session opened by a login on this step, whether or not
            // the account was a manager.
            loginManager.Logout();
            view.LoginSubmitEvent -= OnLogin;
            view.ForgotCredentialsEvent -= OnForgetPassword;
            view.BackToMenuEvent -= OnBackToMenu;
            return base.Hide();
        }

        /// <summary>
        /// Disables family mode through the shared FamilyModeController before leaving for the
        /// start state.
        /// </summary>
        private void OnBackToMenu(object sender, EventArgs e)
        {
            familyModeController.DisableFamilyMode();
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
        }

        private void OnForgetPassword(object sender, EventArgs e)
        {
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.ForgotPassword;
        }

        private void OnLogin(object sender, LoginRequestData data)
        {
            // The shield stays up until the command's promise settles; both the success path and
            // the failure path unblock it.
            uiShield.BlockUi();
            loginCommand.UserName = data.Username;
            loginCommand.Password = data.Password;
            loginCommand.Execute().Then((player =>
            {
                // Only an IManager player counts; any other player type that logs in fine still
                // ends with the popup and an immediate logout.
                if (player is IManager) //it's a manager
                {
                    view.ShowDeactivatedScreen();
                }
                else
                {
                    uiManager.ShowBigBearPopUp(
                        LocalizationManager.GetTranslation("305_invalidFamilyModeConnectAccount"),
                        BearPopUp.BearType.Old);
                    loginManager.Logout();
                }

                uiShield.UnblockUi();
            })).Catch((ex =>
            {
                // The notifier reports whether it showed the error to the user; only errors it did
                // not handle are written to the Unity log.
                bool wasHandled = this.loginExceptionNotifier.NotifyUserOfLoginError(ex);
                uiShield.UnblockUi();
                if (!wasHandled)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }));
        }
    }
}
