/*
 * Handles guest login by classroom code. After the base show resolves, it listens for the view's
 * back and join events, and Hide removes them. A join normalizes the code, rejects anything
 * shorter than five characters locally, and otherwise runs a guest login command created for that
 * code. Success stores the user and moves to LoginFinished; failure clears the user and maps some
 * HTTP errors to localized messages.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Guest.Command;
using Guest.Service;
using hg.ApiWebKit;
using I2.Loc;
using RSG;
using UI;

namespace LoginScreen.LoginFlow.GuestLogin {
  
  [SuppressMessage("ReSharper", "ClosureOnModifiedVariable")]
  public class GuestLoginController : BaseLoginController<GuestLoginView, BaseLoginView.Factory<GuestLoginView>>,
    IPopupContentController {
    #region Private Variables

    private readonly GuestLoginCommand.Factory loginCommandFactory;
    private readonly LoginScreenModel loginScreenModel;
    private readonly LoginPopupModel popupModel;
    private readonly IUIManager uiManager;

    #endregion Private Variables

    public GuestLoginController(
      BaseLoginView.Factory<GuestLoginView> viewFactory,
      LoginPopupModel popupModel,
      GuestLoginCommand.Factory loginCommandFactory,
      IUIManager uiManager,
      LoginScreenModel loginScreenModel) : base(viewFactory) {
      this.loginScreenModel = loginScreenModel;
      this.popupModel = popupModel;
      this.loginCommandFactory = loginCommandFactory;
      this.uiManager = uiManager;
    }

    public override IPromise Show() {
      return base.Show().Then(() => {
        view.GoBackEvent += OnGoBack;
        view.JoinClassEvent += OnJoinClass;
      });
    }

    public override IPromise Hide() {
      view.GoBackEvent -= OnGoBack;
      view.JoinClassEvent -= OnJoinClass;
      return base.Hide();
    }

    private void OnJoinClass(object sender, string classroomCode) {
      // The code is trimmed and upper-cased before the length check. For example, " ab12c "
      // becomes "AB12C", which has five characters and is accepted, while "ab1" becomes "AB1" and
      // gets the invalid-code message without a request.
      var formattedCode = classroomCode.Trim().ToUpper();

      if (formattedCode.Length < 5) {
        uiManager.ShowErrorMessage(
          LocalizationManager.GetTranslation("login_screen_error_invalid_class_code"),
          WebExceptionButtons.Close
        );
        return;
      }

      var loginCommand = loginCommandFactory.Create(formattedCode);
      loginCommand.Execute()
        .Then(user => {
          loginScreenModel.LoggedInUser = user;
          popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginFinished;
        })
        .Catch(ex => {
          loginScreenModel.LoggedInUser = null;
          // Forbidden shows the private-class message and NotFound shows the invalid-code message,
          // each returning before the log call. Any other status or exception type is only logged,
          // with no message to the user.
          if (ex is Events.WebRequestException e) {
            switch (e.StatusCode) {
              case HttpStatusCode.Forbidden:
                uiManager.ShowErrorMessage(
                  LocalizationManager.GetTranslation("login_screen_error_private_class"),
                  WebExceptionButtons.Close
                );
                return;
              case HttpStatusCode.NotFound:
                uiManager.ShowErrorMessage(
                  LocalizationManager.GetTranslation("login_screen_error_invalid_class_code"),
                  WebExceptionButtons.Close
                );
                return;
            }
          }

          UnityEngine.Debug.LogException(ex);
        });
    }

    // UI Callbacks //

    private void OnGoBack(object sender, EventArgs e) {
      popupModel.GoBack();
    }
  }
}
