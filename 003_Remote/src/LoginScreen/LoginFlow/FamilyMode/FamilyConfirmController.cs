/*
 * Drives the family-mode confirmation step. Show subscribes to the view's back and activate events
 * after the base show resolves, and Hide removes them before the base hide. Activating waits for
 * family mode to be enabled, then advances the popup to Family_FinishParam. Going back logs the
 * user out, clears the family-mode flag and returns the popup to LoginStart.
 */
using System;
using RSG;

namespace LoginScreen.LoginFlow.FamilyMode {
  public class FamilyConfirmController : BaseLoginController<FamilyConfirmView, BaseLoginView.Factory<FamilyConfirmView>>,
    IPopupContentController {
    private readonly Remote.Family.FamilyModeController familyModeController;
    private readonly Remote.Family.FamilyModeModel familyModeModel;
    private readonly Remote.ILoginManager loginManager;
    private readonly LoginPopupModel popupModel;
    
    public FamilyConfirmController(
      BaseLoginView.Factory<FamilyConfirmView> viewFactory, 
      LoginPopupModel popupModel, 
      Remote.Family.FamilyModeController familyModeController,
      Remote.Family.FamilyModeModel familyModeModel, 
      Remote.ILoginManager loginManager) : base(viewFactory) {
      this.popupModel = popupModel;
      this.familyModeController = familyModeController;
      this.familyModeModel = familyModeModel;
      this.loginManager = loginManager;
    }
    
    public override IPromise Show() {
      return base.Show().Then(() => {
        view.BackToMenuEvent += OnBackToMenu;
        view.ActivateFamilyModeEvent += OnActivateFamilyMode;
      });
    }

    public override IPromise Hide() {
      view.BackToMenuEvent -= OnBackToMenu;
      view.ActivateFamilyModeEvent -= OnActivateFamilyMode;
      
      return base.Hide();
    }

    private void OnActivateFamilyMode(object sender, EventArgs e) {
      // The state change runs only after EnableFamilyMode resolves, so a rejected promise leaves
      // the popup on this step.
      familyModeController.EnableFamilyMode().Then(() => {
        popupModel.CurrentState = LoginPopupModel.LoginPopupState.Family_FinishParam;
      });
    }

    private void OnBackToMenu(object sender, EventArgs e) {
      loginManager.Logout();
      familyModeModel.Enabled = false;
      popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
    }
  }
}
