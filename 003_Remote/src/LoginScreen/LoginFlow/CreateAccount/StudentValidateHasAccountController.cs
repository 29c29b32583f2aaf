/*
 * Asks whether the student already has an account: yes leads to the already-has-account screen, no
 * to the student connect step, and back to the previous state. Showing the screen clears
 * CreateAccountModel once the handlers are attached, so each pass through it starts account
 * creation anew.
 */
using System;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public class StudentValidateHasAccountController : BaseLoginController<StudentValidateHasAccountView, BaseLoginView.Factory<StudentValidateHasAccountView>>, IPopupContentController
	{
		private readonly CreateAccountModel createAccountModel;
		private readonly LoginPopupModel popupModel;

		public StudentValidateHasAccountController (
			BaseLoginView.Factory<StudentValidateHasAccountView> viewFactory,
			LoginPopupModel popupModel,
			CreateAccountModel createAccountModel
		) : base(viewFactory)
		{
			this.popupModel = popupModel;
			this.createAccountModel = createAccountModel;
		}

		public override RSG.IPromise Show ()
		{
			return base.Show()
				.Then(() =>
				{
					view.YesClick += OnYesClick;
					view.NoClick += OnNoClick;
					view.GoBackClick += OnGoBackClick;

					createAccountModel.Clear();
				});
		}

		/// <summary>
		/// Removes exactly the handlers that Show attached, before the base Hide runs.
		/// </summary>
		public override RSG.IPromise Hide ()
		{
			view.YesClick -= OnYesClick;
			view.NoClick -= OnNoClick;
			view.GoBackClick -= OnGoBackClick;
			return base.Hide();
		}

		void OnGoBackClick (object sender, EventArgs e)
		{
			popupModel.GoBack();
		}

		void OnNoClick (object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_Connect;
		}

		void OnYesClick (object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_AlreadyHasAccount;
		}
	}
}
