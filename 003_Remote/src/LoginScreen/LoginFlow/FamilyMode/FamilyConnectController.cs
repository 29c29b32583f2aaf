/*
 * Runs the family-mode connect screen, where a manager account signs in. Show clears the view's
 * fields and then subscribes to its submit, create-account and forgot-credentials events, and Hide
 * unsubscribes before the base hide. A submitted login blocks the UI and runs the shared login
 * command. The result is kept, and the popup routed to Family_Confirm, only when the player
 * implements IManager; any other account gets a popup and is logged out.
 */
using System;
using RSG;
using LoginScreen.LoginFlow.FamilyMode.Components;
using LoginScreen.Command;
using Users.Interfaces;
using UI.BlockUI;
using I2.Loc;
using UI.UIElements.Popup;

namespace LoginScreen.LoginFlow.FamilyMode {
  public class FamilyConnectController : BaseLoginController<FamilyConnectView, BaseLoginView.Factory<FamilyConnectView>>,
    IPopupContentController {
    private readonly LoginCommand loginCommand;
    private readonly Remote.LoginExceptionNotifier loginExceptionNotifier;
    private readonly Remote.ILoginManager loginManager;
    private readonly LoginPopupModel popupModel;
    private readonly LoginScreenModel screenModel;
    private readonly UI.IUIManager uiManager;
    private readonly UIShieldManager uiShield;


    public FamilyConnectController(
      BaseLoginView.Factory<FamilyConnectView> viewFactory, 
      LoginPopupModel popupModel,
      LoginCommand loginCommand,
      LoginScreenModel screenModel,
      UI.IUIManager uiManager,
      Remote.ILoginManager loginManager,
      Remote.LoginExceptionNotifier loginExceptionNotifier,
      UIShieldManager uiShield) : base(viewFactory) {
      this.loginCommand = loginCommand;
      this.popupModel = popupModel;
      this.screenModel = screenModel;
      this.uiManager = uiManager;
      this.loginManager = loginManager;
      this.loginExceptionNotifier = loginExceptionNotifier;
      this.uiShield = uiShield;
    }

		public override IPromise Show() {
      return base.Show().Then(
        () => {
          view.Clear();

          view.LoginSubmitEvent += OnLoginSubmit;
          view.CreateAccountEvent += OnCreateAccount;
          view.ForgotCredentialsEvent += OnForgetCredentials;
        }
      );
    }

    public override IPromise Hide() {
      view.LoginSubmitEvent -= OnLoginSubmit;
      view.CreateAccountEvent -= OnCreateAccount;
      view.ForgotCredentialsEvent -= OnForgetCredentials;
      
      return base.Hide();
    }

    private void OnCreateAccount(object sender, EventArgs e) {
      popupModel.IsWaitingForAccountCreation = true;
      popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_TeacherOrStudent;
    }

    private void OnLoginSubmit(object sender, LoginRequestData data) {
      loginCommand.UserName = data.Username;
      loginCommand.Password = data.Password;
      // The shield stays up until the command settles, and both the success callback and the Catch
      // release it, so the UI is freed whether the login succeeds, is refused here or fails.
      uiShield.BlockUi();
      loginCommand.Execute()
        .Then(player => {
          // A resolved login whose player is not an IManager is rejected locally: the session is
          // ended with Logout and LoggedInUser is left untouched.
          if (player is IManager) {
            screenModel.LoggedInUser = player as IManager;
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.Family_Confirm;
          } else {
            uiManager.ShowBigBearPopUp(
              LocalizationManager.GetTranslation("305_invalidFamilyModeConnectAccount"),
              UI.UIElements.Popup.BearPopUp.BearType.Old);
            loginManager.Logout();
          }
          uiShield.UnblockUi();
        })
        .Catch(ex => {
          // Exceptions thrown inside the Then callback also land here. The notifier reports
          // whether it showed the user a message, and only errors it did not handle are logged.
          var wasHandled = loginExceptionNotifier.NotifyUserOfLoginError(ex);
          uiShield.UnblockUi();
          if (!wasHandled) {
            UnityEngine.Debug.LogException(ex);
          }
        });
    }

    private void OnForgetCredentials(object sender, EventArgs e) {
      popupModel.CurrentState = LoginPopupModel.LoginPopupState.ForgotPassword;
    }
  }
}
