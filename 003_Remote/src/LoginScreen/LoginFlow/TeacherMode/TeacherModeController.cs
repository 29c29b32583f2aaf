/*
 * Controller for the teacher-mode screen, which only offers a way back. Once the base show
 * resolves, it listens for the view's back event and asks the popup model to return to the
 * previous state, and Hide removes the handler before hiding.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RSG;

namespace LoginScreen.LoginFlow.TeacherMode {
  [SuppressMessage("ReSharper", "ArrangeAccessorOwnerBody")]
  [SuppressMessage("ReSharper", "MergeConditionalExpression")]
  public class TeacherModeController : BaseLoginController<TeacherModeView, BaseLoginView.Factory<TeacherModeView>>,
    IPopupContentController {
    private readonly LoginPopupModel popupModel;
    private readonly Remote.ILoginManager loginManager;

    public TeacherModeController(
      BaseLoginView.Factory<TeacherModeView> viewFactory,
      LoginPopupModel popupModel,
      Remote.ILoginManager loginManager) : base(
      viewFactory) {
      this.popupModel = popupModel;
      this.loginManager = loginManager;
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
