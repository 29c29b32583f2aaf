/*
 * Handles the family add-user prompt. Once the base show resolves, it listens for the view's
 * confirm event, and either answer moves the login popup to its LoginFinishedFinal state. The
 * handler is removed in Hide before the base hide runs, so repeated show and hide cycles never
 * stack subscriptions.
 */
using RSG;

namespace LoginScreen.LoginFlow.FamilyMode {
  public class FamilyAddUserController : BaseLoginController<FamilyAddUserView, BaseLoginView.Factory<FamilyAddUserView>>,
    IPopupContentController {
    private readonly LoginPopupModel popupModel;
    private readonly Remote.Family.FamilyModeController familyModeController;

    public FamilyAddUserController(
      BaseLoginView.Factory<FamilyAddUserView> viewFactory, 
      LoginPopupModel popupModel,
      Remote.Family.FamilyModeController familyModeController) : base(viewFactory) {
      this.popupModel = popupModel;
      this.familyModeController = familyModeController;
    }

    public override IPromise Show() {
      return base.Show().Then(() => { view.ConfirmEvent += OnConfirm; });
    }

    public override IPromise Hide() {
      view.ConfirmEvent -= OnConfirm;
      return base.Hide();
    }

    private void OnConfirm(object sender, bool e) {
      popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginFinishedFinal;
    }
  }
}
