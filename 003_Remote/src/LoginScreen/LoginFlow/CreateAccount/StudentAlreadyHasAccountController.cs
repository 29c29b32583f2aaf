/*
 * Routes the four choices on the student already-has-account screen to popup states. Using the
 * account returns to LoginStart, creating one goes to the student connect step, forgot password
 * opens ForgotPassword, and back returns to the previous state. Each Show also clears
 * CreateAccountModel after the handlers are wired, so input from an earlier account-creation pass
 * is dropped.
 */
using System;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public class StudentAlreadyHasAccountController : BaseLoginController<StudentAlreadyHasAccountView, BaseLoginView.Factory<StudentAlreadyHasAccountView>>, IPopupContentController
	{
		private readonly CreateAccountModel createAccountModel;
		private readonly LoginPopupModel popupModel;

		public StudentAlreadyHasAccountController (
			BaseLoginView.Factory<StudentAlreadyHasAccountView> viewFactory,
			CreateAccountModel createAccountModel,
			LoginPopupModel popupModel
		) : base(viewFactory)
		{
			this.createAccountModel = createAccountModel;
			this.popupModel = popupModel;
		}

		public override RSG.IPromise Show ()
		{
			return base.Show()
				.Then(() =>
				{
					view.UseAccountClick += OnUseAccountClick;
					view.CreateAccountClick += OnCreateAccountClick;
					view.ForgotPasswordClick += OnForgotPasswordClick;
					view.GoBackClick += OnGoBackClick;

					createAccountModel.Clear();
				});
		}

		/// <summary>
		/// Must follow a Show, as it removes exactly the handlers that Show added before the base
		/// Hide runs.
		/// </summary>
		public override RSG.IPromise Hide ()
		{
			view.UseAccountClick -= OnUseAccountClick;
			view.CreateAccountClick -= OnCreateAccountClick;
			view.ForgotPasswordClick -= OnForgotPasswordClick;
			view.GoBackClick -= OnGoBackClick;
			return base.Hide();
		}

		void OnGoBackClick (object sender, EventArgs e)
		{
			popupModel.GoBack();
		}

		void OnCreateAccountClick (object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_Connect;
		}

		void OnUseAccountClick (object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
		}

		void OnForgotPasswordClick (object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.ForgotPassword;
		}
	}
}
