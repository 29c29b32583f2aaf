/*
 * Login popup window that turns LoginPopupModel state changes into the matching controller's view
 * through PopupContentSwitcher. Construct registers one controller per state and subscribes to the
 * model. Any later write to CurrentState raises StateChangeEvent, and OnStateChanged then toggles
 * the create-account, family and guest button panels and asks the switcher to change content.
 * StartLoginFlow fades the popup in, enters LoginStart and returns a promise. Reaching
 * LoginFinished or LoginFinishedFinal fades the popup out, resolves that promise and destroys the
 * window.
 */
using System;
using LoginScreen.LoginFlow.ClassroomCode;
using LoginScreen.LoginFlow.CreateAccount;
using LoginScreen.LoginFlow.FamilyMode;
using LoginScreen.LoginFlow.GuestLogin;
using RSG;
using TMPro;
using UI.BlockUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.UI;

using DG.Tweening;

using UI.Behaviors;
using Zenject;
using Button = UnityEngine.UI.Button;
using LoginScreen.LoginFlow.SubComponents;

namespace LoginScreen.LoginFlow
{
	public class LoginPopup : SingleUseUIWindow
	{
		[SerializeField] private DemoGuestBtnPanel noFamilyBtnPanel;
		[SerializeField] private DemoGuestBtnPanel familyBtnPanel;
		[SerializeField] private Button createAccountBtn;
		[SerializeField] private GameObject createAccountPanel;
		[SerializeField] private Canvas popupCanvas;
		[SerializeField] private GameObject familyModePanel;

		private IPopupContentController currentController;
		private PopupContentSwitcher popupContentSwitcher;
		private LoginPopupModel popupModel;
		private UIShieldManager shieldManager;
		/// <summary>
		/// Promise returned by StartLoginFlow; it is resolved in Hide just before the window is
		/// destroyed, or rejected if StartLoginFlow is called again.
		/// </summary>
		private Promise userPromise;

		public Button CreateAccountBtn { get { return createAccountBtn; } }
		/// <summary>
		/// Depends on ActivePanel, which is chosen in StartLoginFlow or OnFamilyModeChanged.
		/// </summary>
		public Button GuestBtn { get { return ActivePanel.GuestBtn; } }
		/// <summary>
		/// Either familyBtnPanel or noFamilyBtnPanel, picked from IsFamilyMode; the panel not
		/// chosen is left inactive by Construct and OnFamilyModeChanged.
		/// </summary>
		private DemoGuestBtnPanel ActivePanel { get; set; }

		private void OnDestroy()
		{
			// Removes the handler so later state changes on the injected model do not reach this
			// destroyed window.
			popupModel.StateChangeEvent -= OnStateChanged;
		}

		[Inject]
		public void Construct(
			Login.LoginController loginController,
			GenericNews.GenericNewsController genericNewsController,
			LoginPopupModel popupModel,
			ForgotPassword.ForgotPasswordController forgotPasswordController,
			GuestLoginController guestLoginController,
			DemoMode.DemoModeController demoController,
			PopupContentSwitcher popupSwitcher,
			TeacherMode.TeacherModeController teacherController,
			NoClassroomCodeController noClassroomController,
			CreateStudentConnectController createStudentConnectController,
			TeacherOrStudentController teacherOrStudentController,
			CreateTeacherAccountController createTeacherAccountController,
			StudentValidateHasAccountController studentValidateHasAccountController,
			StudentAlreadyHasAccountController studentAlreadyHasAccountController,
			CreateStudentDisplayNameController createStudentDisplayNameController,
			CreateStudentUsernameController createStudentUsernameController,
			CreateStudentPasswordController createStudentPasswordController,
			CreateStudentSaveCredentialsController createStudentSaveCredentialsController,
			CreateStudentFinishController createStudentFinishController,
			FamilyMode.FamilyConnectController familyConnectController,
			FamilyMode.FamilyConfirmController familyConfirmController,
			FamilyMode.FamilyDeactivateController familyDeactivateController,
			FamilyMode.FamilyFinishParamController familyFinishParamController,
			FamilyMode.FamilyParamController familyParamController,
			FamilyMode.FamilyUserPickerController familyUserPickerController,
			FamilyMode.FamilyAddUserController familyAddUserController,
			UIShieldManager shieldManager)
		{
			this.popupModel = popupModel;
			this.shieldManager = shieldManager;

			// Going through the model rather than the switcher keeps the back stack and every
			// StateChangeEvent listener in step.
			createAccountBtn.onClick.AddListener(() =>
			{
				this.popupModel.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_TeacherOrStudent;
			});
			
			// Both button panels and the create-account panel start hidden; StartLoginFlow shows
			// the ones that match the family mode.
			noFamilyBtnPanel.gameObject.SetActive(false);
			familyBtnPanel.gameObject.SetActive(false);
			
			createAccountPanel.gameObject.SetActive(false);

			popupModel.StateChangeEvent += OnStateChanged;
			popupModel.FamilyModeChangeEvent += OnFamilyModeChanged;
			
			popupContentSwitcher = popupSwitcher;
			// Each state maps to one controller. loginController serves both LoginStart and
			// NewAccountCreated, and genericNewsController serves LoginSuccess, whose value the
			// BrowseClassesList and GenericNews aliases share.
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.GuestLogin, guestLoginController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.LoginStart, loginController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.ForgotPassword, forgotPasswordController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.NewAccountCreated, loginController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.LoginSuccess, genericNewsController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.DemoMode, demoController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.TeacherMode, teacherController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.NoClassroomAvailable, noClassroomController);

			// LoginFinished and LoginFinishedFinal get no controller because OnStateChanged hides
			// the window for them instead of calling the switcher.
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_TeacherOrStudent, teacherOrStudentController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Teacher, createTeacherAccountController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_ValidateHasAccount, studentValidateHasAccountController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_AlreadyHasAccount, studentAlreadyHasAccountController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_Connect, createStudentConnectController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_DisplayName, createStudentDisplayNameController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_Username, createStudentUsernameController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_Password, createStudentPasswordController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_SaveCredentials, createStudentSaveCredentialsController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.CreateAccount_Student_Finish, createStudentFinishController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_ConnectToStart, familyConnectController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_Confirm, familyConfirmController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_Deactivate, familyDeactivateController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_FinishParam, familyFinishParamController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_Param, familyParamController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_PickUser, familyUserPickerController);
			popupContentSwitcher.AddStateControllerPair(LoginPopupModel.LoginPopupState.Family_AddUser, familyAddUserController);
		}

		private void OnFamilyModeChanged(object sender, bool e)
		{
			// Null until StartLoginFlow or an earlier family mode change has picked a panel.
			if (ActivePanel != null)
			{
				ActivePanel.gameObject.SetActive(false);
			}
			
			// The new panel is not activated here; OnStateChanged shows it on the next LoginStart
			// or Family_PickUser state.
			ActivePanel = popupModel.IsFamilyMode ? familyBtnPanel : noFamilyBtnPanel;
		}

		private void OnStateChanged(object sender, LoginPopupModel.LoginPopupState state)
		{
			// The create-account panel shows only on LoginStart. The family panel and the active
			// button panel also show on Family_PickUser, which is what LoginStart becomes in
			// family mode.
			createAccountPanel.gameObject.SetActive(state == LoginPopupModel.LoginPopupState.LoginStart);
			familyModePanel.SetActive(state == LoginPopupModel.LoginPopupState.LoginStart || state == LoginPopupModel.LoginPopupState.Family_PickUser);
			ActivePanel.gameObject.SetActive(state == LoginPopupModel.LoginPopupState.LoginStart || state == LoginPopupModel.LoginPopupState.Family_PickUser);

			// Both finishing states close the window instead of switching content; Hide resolves
			// the caller's promise.
			if (state == LoginPopupModel.LoginPopupState.LoginFinished || state == LoginPopupModel.LoginPopupState.LoginFinishedFinal)
			{
				Hide();
			}
			else
			{
				// Switch failures are only logged, so the model's state has already changed even
				// if no view appears.
				popupContentSwitcher.ChangeState(state).Catch(exception => Debug.LogException(exception));
			}
		}

		private void EnableBtns(bool isEnabled)
		{
			createAccountBtn.enabled = isEnabled;
			ActivePanel.EnableBtns(isEnabled);
		}

		/// <summary>
		/// A second call rejects the earlier caller's promise with an exception and returns a new
		/// one.
		/// </summary>
		public IPromise StartLoginFlow(bool isHidingUi = true)
		{
			// Input stays blocked for the fade-in and is released in the tween's OnComplete; with
			// the blocker's alpha at 0, only the popup's fade is seen.
			shieldManager.BlockUi(false);
			
			shieldManager.UIBlocker.Alpha = 0;

			ActivePanel = popupModel.IsFamilyMode ? familyBtnPanel : noFamilyBtnPanel;
			// In family mode only the family button panel shows, without the create-account panel.
			createAccountPanel.SetActive(!popupModel.IsFamilyMode);
			ActivePanel.gameObject.SetActive(true);
			
			var canvasGroup = popupCanvas.GetComponent<CanvasGroup>();
			// Fades from 0 to 1 over 0.6 s; the state is set only after the fade, so the first
			// content switch starts once the popup is fully visible.
			canvasGroup.alpha = 0;
			
			DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1, 0.6f).OnComplete(() =>
			{
				shieldManager.UnblockUi(false);
				// In family mode the model turns this into Family_PickUser.
				popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginStart;
				EnableBtns(true);
			});

			if (userPromise != null)
			{
				userPromise.Reject(new Exception("Started login flow twice"));
				userPromise = null;
			}

			userPromise = new Promise();
			return userPromise;
		}

		private void Hide()
		{
			var canvasGroup = popupCanvas.GetComponent<CanvasGroup>();
			// Fades out over 0.4 s; the caller's promise resolves before Destroy is called on the
			// window.
			DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, 0.4f).OnComplete(() =>
			{
				userPromise.Resolve();

				Destroy(gameObject);
			});
		}

		public class Factory : PlaceholderFactory<LoginPopup>
		{
		}
	}
}
