/*
 * Controller for the forgot-password screen, which only offers a way back. After the base show
 * resolves, it listens for the view's back event and asks the popup model to return to its
 * previous state; Hide removes the handler first.
 */
using System;
using RSG;

namespace LoginScreen.LoginFlow.ForgotPassword {
  public class ForgotPasswordController : BaseLoginController<ForgotPasswordView,
    BaseLoginView.Factory<ForgotPasswordView>>, IPopupContentController {
    private readonly LoginPopupModel popupModel;

    public ForgotPasswordController(
      BaseLoginView.Factory<ForgotPasswordView> viewFactory,
      LoginPopupModel popupModel) : base(viewFactory) {
      this.popupModel = popupModel;
    }

    public override IPromise Show() {
      return base.Show().Then(() => { view.GoBackEvent += OnGoBack; });
    }

    public override IPromise Hide() {
      view.GoBackEvent -= OnGoBack;
      return base.Hide();
    }

    private void OnGoBack(object sender, EventArgs e) {
      popupModel.GoBack();
    }
  }
}
