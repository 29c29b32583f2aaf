/*
 * Handles the teacher account screen. The back button returns to the previous popup state, the
 * platform button opens an external page, and the menu button logs out and restarts the login
 * flow. Handlers are attached once the base Show resolves and removed in Hide.
 */
using Remote;
using System;
using I2.Loc;
using UnityEngine;

namespace LoginScreen.LoginFlow.CreateAccount
{
	public class CreateTeacherAccountController : BaseLoginController<CreateTeacherAccountView, BaseLoginView.Factory<CreateTeacherAccountView>>, IPopupContentController
	{
		/// <summary>
		/// Localization key whose translation is the page address, so each language can point to
		/// its own page.
		/// </summary>
		const string TEACHER_ACCOUNT_URL = "create_teacheraccount_url";

		private readonly ILoginManager loginManager;
		private readonly LoginPopupModel popupModel;

		public CreateTeacherAccountController(  BaseLoginView.Factory<CreateTeacherAccountView> viewFactory,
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
				view.TeacherPlatformClick += OnTeacherPlatformClick;
				view.MenuClick += OnMenuClick;
			});	
		}

		public override RSG.IPromise Hide()
		{
			view.GoBackEvent -= OnGoBack;
			view.TeacherPlatformClick -= OnTeacherPlatformClick;
			view.MenuClick -= OnMenuClick;
			return base.Hide();
		}

		private void OnMenuClick(object sender, EventArgs e)
		{
			// Logout runs before the state changes back to LoginStart.
			loginManager.Logout();
			popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
		}

		private void OnTeacherPlatformClick(object sender, EventArgs e)
		{
			Application.OpenURL(LocalizationManager.GetTranslation(TEACHER_ACCOUNT_URL));
		}

		void OnGoBack(object sender, EventArgs e)
		{
			popupModel.GoBack();
		}
	}
}
