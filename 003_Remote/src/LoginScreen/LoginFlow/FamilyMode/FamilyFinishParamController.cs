/*
 * Drives the family-mode step where the password choice is made. Each of the two choice buttons
 * writes RequirePassword on the shared FamilyModeModel and moves the view to its finish panel.
 * Back sets the model's Enabled flag, logs out and returns the popup to LoginStart. Event handlers
 * are attached after the base show resolves and detached in Hide before the base hide.
 */
using System;
using Remote;
using Remote.Family;
using RSG;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyFinishParamController : BaseLoginController<FamilyFinishParamView, BaseLoginView.Factory<FamilyFinishParamView>>, IPopupContentController
    {
        private readonly FamilyModeModel familyModeModel;
        private readonly ILoginManager loginManager;
        private readonly LoginPopupModel popupModel;

        public FamilyFinishParamController(BaseLoginView.Factory<FamilyFinishParamView> viewFactory,
            LoginPopupModel popupModel, FamilyModeModel familyModeModel, ILoginManager loginManager) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.familyModeModel = familyModeModel;
            this.loginManager = loginManager;
        }

        public override IPromise Show()
        {
            return base.Show().Then(() =>
            {
                view.RequirePasswordEvent += OnRequirePassword;
                view.DontRequirePasswordEvent += OnDontRequirePassword;
                view.BackToMenuEvent += OnBackToMenu;
            });
        }

        public override IPromise Hide()
        {
            view.RequirePasswordEvent -= OnRequirePassword;
            view.DontRequirePasswordEvent -= OnDontRequirePassword;
            view.BackToMenuEvent -= OnBackToMenu;

            return base.Hide();
        }

        /// <summary>
        /// The two choice handlers differ only in the value they write; the view's finish panel is
        /// shown either way.
        /// </summary>
        private void OnRequirePassword(object sender, EventArgs e)
        {
            this.familyModeModel.RequirePassword = true;
            this.view.ShowFinishScreen();
        }

        private void OnDontRequirePassword(object sender, EventArgs e)
        {
            this.familyModeModel.RequirePassword = false;
            this.view.ShowFinishScreen();
        }

        /// <summary>
        /// Leaving through back turns family mode on in the model, even if no password choice was
        /// made.
        /// </summary>
        private void OnBackToMenu(object sender, EventArgs e)
        {
            this.familyModeModel.Enabled = true;
            this.loginManager.Logout();
            this.popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
        }
    }
}
