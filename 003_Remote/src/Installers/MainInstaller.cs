/*
 * Registers the shared game bindings: scene change and UI shielding, rule objects, bundle loading,
 * a set of popup factories built from the prefabs in Settings, web operations, and the
 * exception-handling commands used by web calls. Which classroom services get bound depends on two
 * injected values read during InstallBindings. Demo mode installs the demo bindings, a guest user
 * installs the guest bindings, and any other case, including no user at all, binds the regular
 * classroom manager. Web service bindings from another installer are added afterward, so they run
 * with everything above already bound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Database.Rules;
using AssetManagement;
using UI.BlockUI;
using UI.Behaviors;
using SceneChange;
using UI.Screenshots;
using UI.UIElements;
using UI.UIElements.Popup;
using App;
using Commands;
using Commands.PromiseCommands;
using Animation;
using Guest.Installer;
using Demo;
using Demo.Installer;
using Installers.WebInstallers;
using Users;
using Users.Controller;
using Users.Interfaces;
using Remote;
using Remote.ExceptionCommands;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Factories;
using WorldObject;
using Database.Rules.Command;
using LoginScreen.LoginFlow;



namespace Installers
{
	public class MainInstaller : MonoInstaller
	{
		/// <summary>
		/// Read in InstallBindings to choose the demo branch. Because this injection is required,
		/// it must be bound in an enclosing context.
		/// </summary>
		[Inject]
		Demo.DemoManager demoManager = null;

		[Inject]
		Settings settings = null;

		/// <summary>
		/// Optional, so the installer still runs when no user is bound. A null value fails the
		/// guest type test and falls through to the default branch.
		/// </summary>
		[InjectOptional]
		IUser user = null;

		public override void InstallBindings()
		{
			Container.Bind<UIShieldManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<SceneChangeManager>().AsSingle();

            Container.BindInterfacesAndSelfTo<DeepLinkHandler>().AsSingle().NonLazy();
            // Transient, so each consumer gets its own rules object.
            Container.Bind<ChallengeRules>().AsTransient();
            Container.Bind<ClassRules>().AsTransient();

            Container.BindFactory<Animator, CharacterAnimator, CharacterAnimator.Factory>();

            Container.Bind<IBundleLoader>().To<BundleLoader>().AsSingle();
            Container.Bind<AssetBundleWebManager>().To<AssetBundleWebManager>().AsSingle();

            Container.BindFactory<string, string, TextButtonPopup, TextButtonPopup.Factory>().FromComponentInNewPrefab(settings.TextButtonPopup);
            Container.BindFactory<string,BearPopUp.BearType, OkBearPopup, OkBearPopup.Factory>().FromComponentInNewPrefab(settings.OkBearPopup);
            Container.BindFactory<string, OkPopup, OkPopup.Factory>().FromComponentInNewPrefab(settings.OkPopup);
            Container.BindFactory<string, YesNoPopup, YesNoPopup.Factory>().FromComponentInNewPrefab(settings.YesNoPopup);
            Container.BindFactory<ScreenshotCanvas, ScreenshotCanvas.Factory>().FromComponentInNewPrefab(settings.ScreenshotCanvas);
            // Bound under ScreenshotCanvas.ButtonFactory but produces a BaseUIWindow from a
            // separate prefab. Consumers therefore get the buttons canvas through that factory
            // type rather than through the canvas factory.
            Container.BindFactory<BaseUIWindow, ScreenshotCanvas.ButtonFactory>().FromComponentInNewPrefab(settings.ScreenshotButtonsCanvas);
            Container.BindFactory<string, string, string, TwoTextButtonPopup, TwoTextButtonPopup.Factory>().FromComponentInNewPrefab(settings.TwoTextButtonPopup);
            Container.BindFactory<string, string, string, string, TwoButtonAlertPopup, TwoButtonAlertPopup.Factory>().FromComponentInNewPrefab(settings.TwoTextAlertPopup);
            Container.BindFactory<string, string, TitleTextPopup, TitleTextPopup.Factory>().FromComponentInNewPrefab(settings.TitleTextButtonPopup);
            Container.BindFactory<string, Animator, AnimationChainablePromiseCommand, AnimationChainablePromiseCommand.Factory>();
            Container.BindFactory<ClassroomEntity, ClassroomController, ClassroomController.Factory>();
            Container.BindFactory<LoginPopup, LoginPopup.Factory>().
                        FromSubContainerResolve().
                        ByNewContextPrefab(settings.LoginPanelPopup);
            Container.BindInterfacesAndSelfTo<LanguageLoader>().AsSingle().NonLazy();

            // No Internet Popup
            Container.Bind<NoInternetPopupController>().AsSingle();
            Container.BindFactory<NoInternetPopupView,NoInternetPopupView.Factory>().FromComponentInNewPrefab(settings.NoInternetPopup);
            Container.BindFactory<string, CongratulationBearPopup, CongratulationBearPopup.Factory>().FromComponentInNewPrefab(settings.CongratsBearPopUp);

            // Each TextEntry is made by CustomTextEntryFactory from an IWorldObject rather than by
            // the container directly, so the creation logic lives in that factory class.
            Container.BindFactory<WorldObject.IWorldObject,TextEntry, TextEntryFactory>().FromFactory<CustomTextEntryFactory>();


            Container.Bind<RandomAnimatorFrameCommand>().AsTransient();

            // Order matters here: demo mode is checked before the user type, so a guest user in
            // demo mode still gets the demo bindings.
            if (demoManager.DemoMode)
            {
                Container.Install<DemoInstaller>();
            }
            else if (user is Guest.Service.GuestUser)
            {
                Container.Install<GuestMainInstaller>();
            }
            else
            {
                // This installer binds IClassroomManager itself only in the non-demo, non-guest
                // case.
                Container.Bind<IClassroomManager>().To<ClassroomManager>().AsSingle();
            }

            Container.Bind<GetAllUserChallengesOperation>().AsTransient();
            Container.Bind<PutUserChallengeOperation>().AsTransient();
            Container.Bind<GetChallengesOperation>().AsTransient();
            Container.Bind<UpdateEntriesOperation>().AsTransient();

            Container.Bind<IWebExceptionHandler>().To<WebExceptionHandler>().AsSingle();
            Container.Bind<UnauthorizedExceptionCommand>().AsSingle();
            Container.Bind<ForbiddenExceptionCommand>().AsSingle();
            Container.Bind<NoInternetExceptionCommand>().AsSingle();
            Container.Bind<ServerProvidedMessageCommand>().AsSingle();
            Container.Bind<FallbackExceptionCommand>().AsSingle();
            Container.Bind<FailLoadRetryCommand>().AsSingle();

            Container.BindFactory<string, MessageCommand, MessageCommand.Factory>().AsSingle();

            // Each factory call takes an int argument that is passed into the new command.
            Container.BindFactory<int, GetChallengeComboCommand, GetChallengeComboCommand.Factory>().AsTransient();

			Container.Install<WebMainInstaller>();

            Container.Bind<QuitGameCommand>().AsTransient();

            Container.BindFactory<Button, bool,EnableDisableButtonCommand, EnableDisableButtonCommand.Factory>();

            Container.Bind<RefreshCacheCommand>().AsTransient();
        }

        /// <summary>
        /// Serialized so each prefab can be assigned in the inspector. LoginPanelPopup is typed as
        /// the popup component rather than as a GameObject, and the login screen installer reads
        /// these same prefabs through its injected copy.
        /// </summary>
        [Serializable]
		public class Settings
		{
			public GameObject TextButtonPopup;
			public GameObject TwoTextButtonPopup;
            public GameObject TwoTextAlertPopup;
			public GameObject OkBearPopup;
			public GameObject OkPopup;
			public GameObject YesNoPopup;
			public GameObject ScreenshotCanvas;
            public GameObject ScreenshotButtonsCanvas;
			public GameObject TitleTextButtonPopup;
			public GameObject CongratsBearPopUp;
			public GameObject NoInternetPopup;
			public LoginPopup LoginPanelPopup;
        }

	}
}
