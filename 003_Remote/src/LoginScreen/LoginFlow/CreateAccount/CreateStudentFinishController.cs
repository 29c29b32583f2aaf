/*
 * Handles the final sign-up screen, whose login button logs the session out through ILoginManager
 * and returns the popup to the login start state. The handler is attached after the base Show
 * resolves and removed in Hide.
 */
using System;
using Remote;
using RSG;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentFinishController : BaseLoginController<CreateStudentFinishView, BaseLoginView.Factory<CreateStudentFinishView>>,
        IPopupContentController
    {
        private readonly LoginPopupModel popupModel;
        private readonly ILoginManager loginManager;

        public CreateStudentFinishController(BaseLoginView.Factory<CreateStudentFinishView> viewFactory, LoginPopupModel popupModel, ILoginManager loginManager) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.loginManager = loginManager;
        }

        public override IPromise Show()
        {
            return base.Show().Then(() => view.LoginClick += OnTeacherPlatformClick);
        }

        public override IPromise Hide()
        {
            view.LoginClick -= OnTeacherPlatformClick;
            return base.Hide();
        }

        private void OnTeacherPlatformClick(object sender, EventArgs e)
        {
            // Logout is called before the state switch, so the login start screen is shown only
            // after the logout has been requested.
            loginManager.Logout();
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
        }
    }
}
