/*
 * Runs the username-and-password login screen. Show logs out any current session, shows the view's
 * panel, clears the fields, subscribes to the submit and forgot-credentials events and clears the
 * account-creation model; Hide unsubscribes. A submit with an empty username or password shows a
 * popup and sends no request; otherwise the form is disabled while the shared login command runs.
 * Success stores the player, routes to the class list when any classrooms are cached or to the
 * news step otherwise, and sends an analytics event. Failure clears the user and re-enables the
 * form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LoginScreen.Command;
using LoginScreen.LoginFlow.CreateAccount;
using LoginScreen.LoginFlow.FamilyMode.Components;
using RSG;
using Users;
using Users.Interfaces;
using Zenject;

namespace LoginScreen.LoginFlow.Login {
  [SuppressMessage("ReSharper", "ClosureOnModifiedVariable")]
  public class LoginController : BaseLoginController<LoginView, BaseLoginView.Factory<LoginView>>,
    IPopupContentController {
    #region Private Variables

    #endregion Private Variables

    private readonly ClassroomCache classroomCache;
    private readonly CreateAccountModel createAccountModel;
    private readonly LoginCommand loginCommand;
    private readonly Remote.ILoginManager loginManager;
    private readonly LoginScreenModel loginScreenModel;
    private readonly LoginPopupModel popupModel;
    private readonly UI.IUIManager uiManager;
    private readonly Analytics.IAnalyticsManager analyticsManager;
    private readonly Remote.LoginExceptionNotifier loginExceptionNotifier;

    private LoginRequestData currentLoginRequestData;
    private bool formEnabled;

    [Inject]
    public LoginController(
      BaseLoginView.Factory<LoginView> viewFactory,
      UI.IUIManager uiManager,
      LoginPopupModel popupModel,
      LoginScreenModel loginScreenModel,
      LoginCommand loginCommand,
      ClassroomCache classroomCache,
      Remote.ILoginManager loginManager,
      CreateAccountModel createAccountModel,
      Analytics.IAnalyticsManager analyticsManager,
      Remote.LoginExceptionNotifier loginExceptionNotifier) : base(viewFactory) {
      this.loginScreenModel = loginScreenModel;
      this.uiManager = uiManager;
      this.popupModel = popupModel;
      this.loginCommand = loginCommand;
      this.classroomCache = classroomCache;
      this.createAccountModel = createAccountModel;
      this.loginManager = loginManager;
      this.analyticsManager = analyticsManager;
      this.loginExceptionNotifier = loginExceptionNotifier;
    }

    /// <summary>
    /// The setter keeps the flag and the view's field enablement in step, and it needs the view to
    /// already exist.
    /// </summary>
    private bool FormEnabled {
      get { return formEnabled; }
      set {
        formEnabled = value;
        view.FieldsPanel.EnableLoginFields(value);
      }
    }

    public override IPromise Show() {
      loginManager.Logout();

      // On a later show the view already exists, so its panel is shown immediately; otherwise
      // ShowPanel waits until base.Show resolves. The flag keeps ShowPanel to a single call per
      // Show.
      var showPanelCalled = false;
      if (view != null) {
        view.ShowPanel();
        showPanelCalled = true;
      }

      return base.Show().Then(() => {
        if (!showPanelCalled) {
          view.ShowPanel();
        }

        view.FieldsPanel.Clear();

        view.FieldsPanel.LoginSubmitEvent += OnSubmit;
        view.FieldsPanel.ForgotCredentialsEvent += OnForgotCredentials;

        createAccountModel.Clear();
      });
    }

    public override IPromise Hide() {
      view.FieldsPanel.LoginSubmitEvent -= OnSubmit;
      view.FieldsPanel.ForgotCredentialsEvent -= OnForgotCredentials;
      return base.Hide();
    }

    private void OnForgotCredentials(object sender, EventArgs e) {
      popupModel.CurrentState = LoginPopupModel.LoginPopupState.ForgotPassword;
    }

    //UI Callbacks //

    private void OnSubmit(object sender, LoginRequestData requestData) {
      SubmitLogin(requestData);
    }

    //Login Methods //

    private void SubmitLogin(LoginRequestData requestData) {
      currentLoginRequestData = requestData;

      // Both null and "" count as missing, while whitespace-only values are passed on to the login
      // command.
      if (string.IsNullOrEmpty(currentLoginRequestData.Username) ||
          string.IsNullOrEmpty(currentLoginRequestData.Password)) {

        uiManager.ShowBigBearPopUp(
          I2.Loc.LocalizationManager.GetTranslation("Error_NoCredentialsProvided"),
          UI.UIElements.Popup.BearPopUp.BearType.Old
        );
      }
      else {
        AttemptLogin();
      }
    }

    private void AttemptLogin() {
      FormEnabled = false;

      loginCommand.UserName = currentLoginRequestData.Username;
      loginCommand.Password = currentLoginRequestData.Password;

      loginCommand.Execute()
        .Then(player => {
          loginScreenModel.LoggedInUser = player;

          // Routing happens before the analytics call, and the form is left disabled; ShowPanel
          // re-enables the fields on the next Show.
          popupModel.CurrentState = classroomCache.Classrooms.Any()
            ? LoginPopupModel.LoginPopupState.BrowseClassesList
            : LoginPopupModel.LoginPopupState.GenericNews;

          analyticsManager.SendUserLoginSuccessEvent(player);
        })
        .Catch(exception => {
          // Failure undoes what AttemptLogin changed, resetting the user, the form lock and the
          // typed credentials, and then lets the notifier decide whether the error is logged.
          loginScreenModel.LoggedInUser = null;
          FormEnabled = true;
          view.FieldsPanel.Clear();

          if (!loginExceptionNotifier.NotifyUserOfLoginError(exception)) {
            UnityEngine.Debug.LogException(exception);
          }
        });
    }
  }
}
