/*
 * Sets up the dependency-injection bindings for a login popup and its screens. The LoginPopup
 * component is taken from the installer's own GameObject. Each screen in the flow gets a
 * controller, one per container, and a factory that makes a new copy of that screen's prefab under
 * the view container's transform. The prefab references come from an injected Settings object, and
 * they are read while the bindings are declared. Shared state includes one LoginPopupModel, which
 * is also exposed as IGoBack, one CreateAccountModel and one UserEntity.
 */
using MainMenu.ChooseClassroom.View;
using LoginScreen;
using LoginScreen.Command;
using LoginScreen.LoginFlow;
using LoginScreen.LoginFlow.ClassroomCode;
using LoginScreen.LoginFlow.CreateAccount;
using LoginScreen.LoginFlow.DemoMode;
using LoginScreen.LoginFlow.ForgotPassword;
using LoginScreen.LoginFlow.GenericNews;
using LoginScreen.LoginFlow.FamilyMode;
using LoginScreen.LoginFlow.FamilyMode.Components;
using LoginScreen.LoginFlow.GuestLogin;
using LoginScreen.LoginFlow.Login;
using LoginScreen.LoginFlow.TeacherMode;
using MainMenu.Commands;
using Remote.Family;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using UnityEngine;
using UnityEngine.UI;
using Utils.UI;
using Zenject;
using Commands;

namespace Installers
{
	public class LoginPopupInstaller : MonoInstaller
	{
		/// <summary>
		/// Holds the prefab references for the screens and the user button. Some fields are typed
		/// as GameObject and others as the view component itself. FromComponentInNewPrefab accepts
		/// either, but the prefab must carry the component type its factory produces.
		/// </summary>
		[System.Serializable]
		public class Settings
		{
			/// <summary>
			/// The Header attribute labels this field in the Inspector, and the fields after it
			/// appear under the same heading.
			/// </summary>
			[Header("Create Account Prefabs")]
			public CreateStudentConnectView createStudentConnectPrefab;
			public CreateStudentDisplayNameView createStudentDisplayNamePrefab;
			public CreateStudentFinishView createStudentFinishView;
			public CreateStudentPasswordView createStudentPasswordPrefab;
			public CreateStudentSaveCredentialsView createStudentSaveCredentialsPrefab;
			public CreateStudentUsernameView createStudentUsernamePrefab;
			public CreateTeacherAccountView createTeacherAccountPrefab;
			public GameObject DemoModePrefab;
			public FamilyAddUserView familyAddUserPrefab;
			public FamilyConfirmView familyConfirmPrefab;
			public FamilyConnectView familyConnectPrefab;
			public FamilyDeactivateView familyDeactivatePrefab;
			public FamilyFinishParamView familyFinishParamPrefab;
			public FamilyParamView familyParamPrefab;
			/// <summary>
			/// This prefab is used only by the FamilyUserBtn factory in InstallBindings. None of
			/// the screen factories in BindPopupContent use it.
			/// </summary>
			public FamilyUserBtn familyUserBtnPrefab;
			public FamilyUserPickerView familyUserPickerPrefab;
			public GameObject ForgotPasswordPrefab;
			public GameObject GenericNewsPrefab;
			public GameObject GuestLoginPrefab;
			public GameObject LoginViewPrefab;
			public NoClassroomCodeView noClassroomPrefab;
			public StudentAlreadyHasAccountView studentAlreadyHasAccountView;
			public StudentValidateHasAccountView studentValidateHasAccountView;
			public GameObject TeacherModePrefab;
			public TeacherOrStudentView teacherOrStudentPrefab;
		}

		/// <summary>
		/// Receives the ViewContainer component and parents every screen copy made by the
		/// factories. It must be assigned in the Inspector, because its transform is read while
		/// bindings are declared.
		/// </summary>
		[SerializeField]
		private GameObject viewContainer;

		/// <summary>
		/// This is injected into the installer before InstallBindings runs. Settings must therefore
		/// already be bound in a parent container, or the prefab lookups below fail.
		/// </summary>
		[Inject]
		private Settings settings;

		public override void InstallBindings()
		{
			// The installer and the LoginPopup component must live on the same GameObject, since
			// the popup is found there rather than created.
			Container.Bind<LoginPopup>().FromComponentOn(gameObject).AsSingle();

			BindPopupContent();

			// For these factories, the caller passes the IPlayer to Create. The container fills in
			// any other dependencies.
			Container.BindFactory<Users.Interfaces.IPlayer, AddToClassCommand, AddToClassCommand.Factory>();
			Container.BindFactory<Users.Interfaces.IPlayer, AddStudentToClassroomOperation, AddStudentToClassroomOperation.Factory>();
			// Each Create(stub) call makes a new copy of the button prefab. Unlike the screen
			// factories, no parent transform is given here.
			Container.BindFactory<FamilyUserStub, FamilyUserBtn, FamilyUserBtn.Factory>().FromComponentInNewPrefab(settings.familyUserBtnPrefab);
			Container.Bind<UserEntity>().AsSingle();

			// FromNewComponentOn adds a fresh ViewContainer component to the viewContainer
			// GameObject. AsSingle limits this to one component per container.
			Container.Bind<ViewContainer>().FromNewComponentOn(viewContainer).AsSingle();
			Container.Bind<LoginPopupModel>().AsSingle();
			// The fade display is transient, so each injection receives its own DisplayPopupFade.
			Container.Bind<IDisplayPopupContent>().To<DisplayPopupFade>().AsTransient();
			// When the target is ChooseClassroomView, Zenject prefers this conditional binding
			// over the one above. That view gets DisplayPopupNothing, and every other consumer
			// gets the fade.
			Container.Bind<IDisplayPopupContent>().To<DisplayPopupNothing>().AsTransient().WhenInjectedInto<ChooseClassroomView>();
			Container.Bind<StartDemoCommand>().AsTransient();
			Container.Bind<CreateAccountModel>().AsSingle();
			Container.Bind<PopupContentSwitcher>().AsSingle();
			// FromResolve makes IGoBack return the same LoginPopupModel singleton. Without it,
			// AsTransient-style resolution would build a separate model whose state is not shared.
			Container.Bind<IGoBack>().To<LoginPopupModel>().FromResolve();
			
			// The caller supplies the Button and the bool on each Create call.
			Container.BindFactory<Button, bool, EnableDisableButtonCommand, EnableDisableButtonCommand.Factory>();
		}

		/// <summary>
		/// Each screen follows the same pair of bindings: a single controller, and a closed generic
		/// BaseLoginView.Factory&lt;T&gt; that creates that screen's view. AsSingle controllers are
		/// built lazily the first time something resolves them.
		/// </summary>
		private void BindPopupContent()
		{
			// Login
			Container.Bind<LoginController>().AsSingle();
			// Because BaseLoginView.Factory is generic, each view type gets its own distinct
			// factory binding. UnderTransform parents every new copy under viewContainer.
			Container.BindFactory<LoginView, BaseLoginView.Factory<LoginView>>()
				.FromComponentInNewPrefab(settings.LoginViewPrefab).UnderTransform(viewContainer.transform);

			// Generic News
			Container.Bind<GenericNewsController>().AsSingle();
			Container.BindFactory<GenericNewsView, BaseLoginView.Factory<GenericNewsView>>()
				.FromComponentInNewPrefab(settings.GenericNewsPrefab).UnderTransform(viewContainer.transform);

			// Forgot Password
			Container.Bind<ForgotPasswordController>().AsSingle();
			Container.BindFactory<ForgotPasswordView, BaseLoginView.Factory<ForgotPasswordView>>()
				.FromComponentInNewPrefab(settings.ForgotPasswordPrefab).UnderTransform(viewContainer.transform);

			// Teacher Mode
			Container.Bind<TeacherModeController>().AsSingle();
			Container.BindFactory<TeacherModeView, BaseLoginView.Factory<TeacherModeView>>()
				.FromComponentInNewPrefab(settings.TeacherModePrefab).UnderTransform(viewContainer.transform);

			// Guest Mode
			Container.Bind<GuestLoginController>().AsSingle();
			Container.BindFactory<GuestLoginView, BaseLoginView.Factory<GuestLoginView>>()
				.FromComponentInNewPrefab(settings.GuestLoginPrefab).UnderTransform(viewContainer.transform);

			// No Classroom Code
			Container.Bind<NoClassroomCodeController>().AsSingle();
			Container.BindFactory<NoClassroomCodeView, BaseLoginView.Factory<NoClassroomCodeView>>()
				.FromComponentInNewPrefab(settings.noClassroomPrefab).UnderTransform(viewContainer.transform);

			// Demo Mode
			Container.Bind<DemoModeController>().AsSingle();
			Container.BindFactory<DemoModeView, BaseLoginView.Factory<DemoModeView>>()
				.FromComponentInNewPrefab(settings.DemoModePrefab).UnderTransform(viewContainer.transform);

			// Teacher or Student
			Container.Bind<TeacherOrStudentController>().AsSingle();
			Container.BindFactory<TeacherOrStudentView, BaseLoginView.Factory<TeacherOrStudentView>>()
				.FromComponentInNewPrefab(settings.teacherOrStudentPrefab).UnderTransform(viewContainer.transform);

			// Create Teacher
			Container.Bind<CreateTeacherAccountController>().AsSingle();
			Container.BindFactory<CreateTeacherAccountView, BaseLoginView.Factory<CreateTeacherAccountView>>()
				.FromComponentInNewPrefab(settings.createTeacherAccountPrefab).UnderTransform(viewContainer.transform);

			// Create Student
			Container.Bind<StudentValidateHasAccountController>().AsSingle();
			Container.BindFactory<StudentValidateHasAccountView, BaseLoginView.Factory<StudentValidateHasAccountView>>()
				.FromComponentInNewPrefab(settings.studentValidateHasAccountView).UnderTransform(viewContainer.transform);

			// The create-student steps each follow the same controller-plus-factory pattern. Each
			// step uses its own prefab field from Settings.
			Container.Bind<StudentAlreadyHasAccountController>().AsSingle();
			Container.BindFactory<StudentAlreadyHasAccountView, BaseLoginView.Factory<StudentAlreadyHasAccountView>>()
				.FromComponentInNewPrefab(settings.studentAlreadyHasAccountView).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentConnectController>().AsSingle();
			Container.BindFactory<CreateStudentConnectView, BaseLoginView.Factory<CreateStudentConnectView>>()
				.FromComponentInNewPrefab(settings.createStudentConnectPrefab).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentDisplayNameController>().AsSingle();
			Container.BindFactory<CreateStudentDisplayNameView, BaseLoginView.Factory<CreateStudentDisplayNameView>>()
				.FromComponentInNewPrefab(settings.createStudentDisplayNamePrefab).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentUsernameController>().AsSingle();
			Container.BindFactory<CreateStudentUsernameView, BaseLoginView.Factory<CreateStudentUsernameView>>()
				.FromComponentInNewPrefab(settings.createStudentUsernamePrefab).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentPasswordController>().AsSingle();
			Container.BindFactory<CreateStudentPasswordView, BaseLoginView.Factory<CreateStudentPasswordView>>()
				.FromComponentInNewPrefab(settings.createStudentPasswordPrefab).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentSaveCredentialsController>().AsSingle();
			Container.BindFactory<CreateStudentSaveCredentialsView, BaseLoginView.Factory<CreateStudentSaveCredentialsView>>()
				.FromComponentInNewPrefab(settings.createStudentSaveCredentialsPrefab).UnderTransform(viewContainer.transform);

			Container.Bind<CreateStudentFinishController>().AsSingle();
			Container.BindFactory<CreateStudentFinishView, BaseLoginView.Factory<CreateStudentFinishView>>()
				.FromComponentInNewPrefab(settings.createStudentFinishView).UnderTransform(viewContainer.transform);

			//Classroom Code
			Container.BindFactory<IClassroomCodeView, ClassroomCodeController, ClassroomCodeController.Factory>();
			// This view is not made from a prefab. It is searched for among the context's child
			// objects, and the true argument includes inactive ones. No scope is given, so the
			// search runs on each resolve.
			Container.Bind<ClassroomCodeView>().FromComponentInChildren(true);

			// Family Connect
			Container.Bind<FamilyConnectController>().AsSingle();
			// The family-mode screens repeat the controller-plus-factory pattern. Their views are
			// also placed under viewContainer.
			Container.BindFactory<FamilyConnectView, BaseLoginView.Factory<FamilyConnectView>>()
				.FromComponentInNewPrefab(settings.familyConnectPrefab).UnderTransform(viewContainer.transform);

			// Family Confirm
			Container.Bind<FamilyConfirmController>().AsSingle();
			Container.BindFactory<FamilyConfirmView, BaseLoginView.Factory<FamilyConfirmView>>()
				.FromComponentInNewPrefab(settings.familyConfirmPrefab).UnderTransform(viewContainer.transform);

			// Family Finish Param
			Container.Bind<FamilyFinishParamController>().AsSingle();
			Container.BindFactory<FamilyFinishParamView, BaseLoginView.Factory<FamilyFinishParamView>>()
				.FromComponentInNewPrefab(settings.familyFinishParamPrefab).UnderTransform(viewContainer.transform);

			// Family Param
			Container.Bind<FamilyParamController>().AsSingle();
			Container.BindFactory<FamilyParamView, BaseLoginView.Factory<FamilyParamView>>()
				.FromComponentInNewPrefab(settings.familyParamPrefab).UnderTransform(viewContainer.transform);

			// Family Deactivate
			Container.Bind<FamilyDeactivateController>().AsSingle();
			Container.BindFactory<FamilyDeactivateView, BaseLoginView.Factory<FamilyDeactivateView>>()
				.FromComponentInNewPrefab(settings.familyDeactivatePrefab).UnderTransform(viewContainer.transform);

			// User Picker
			Container.Bind<FamilyUserPickerController>().AsSingle();
			Container.BindFactory<FamilyUserPickerView, BaseLoginView.Factory<FamilyUserPickerView>>()
				.FromComponentInNewPrefab(settings.familyUserPickerPrefab).UnderTransform(viewContainer.transform);

			// Family Add User
			Container.Bind<FamilyAddUserController>().AsSingle();
			// This is the last screen binding. Adding a new screen needs a Settings prefab field,
			// a controller binding and a BaseLoginView.Factory binding like this one.
			Container.BindFactory<FamilyAddUserView, BaseLoginView.Factory<FamilyAddUserView>>()
				.FromComponentInNewPrefab(settings.familyAddUserPrefab).UnderTransform(viewContainer.transform);
		}
	}
}
