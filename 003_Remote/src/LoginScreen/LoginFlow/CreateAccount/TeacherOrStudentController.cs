/*
 * Starts account creation by choosing a role. Teacher leads to the teacher account screen, student
 * to the question of whether the student already has an account, and back to the previous popup
 * state. Handlers are attached after the base Show resolves and detached in Hide.
 */
using Remote;
using System;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public class TeacherOrStudentController : BaseLoginController<TeacherOrStudentView, BaseLoginView.Factory<TeacherOrStudentView>>, IPopupContentController
	{
		private readonly ILoginManager loginManager;
		private readonly LoginPopupModel popupModel;

		public TeacherOrStudentController(  BaseLoginView.Factory<TeacherOrStudentView> viewFactory,
                                            LoginPopupModel popupModel,
                                            ILoginManager loginManager) : base(viewFactory)
		{
			this.popupModel = popupModel;
			this.loginManager = loginManager;

		}

		public override RSG.IPromise Show()
		{
			return base.Show()
				.Then(() =>
			{
				view.GoBackEvent += OnGoBack;
				view.TeacherClick += OnTeacherClick;
				view.StudentClick += OnStudentClick;
			});	
		}

		public override RSG.IPromise Hide()
		{
			view.GoBackEvent -= OnGoBack;
			view.TeacherClick -= OnTeacherClick;
			view.StudentClick -= OnStudentClick;
			return base.Hide();
		}

		/// <summary>
		/// Students are asked whether they already have an account before they create a new one.
		/// </summary>
		void OnStudentClick(object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_ValidateHasAccount;
		}

		void OnTeacherClick(object sender, EventArgs e)
		{
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Teacher;
		}

		void OnGoBack(object sender, EventArgs e)
		{
			popupModel.GoBack();
		}
	}
}
