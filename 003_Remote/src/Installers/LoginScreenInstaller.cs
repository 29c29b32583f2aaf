/*
 * Registers with the Zenject container the services, commands, factories and popup prefabs used by
 * the login flow. Managers are shared singletons, and the three marked NonLazy are built as soon
 * as the container starts instead of waiting for a consumer. Login commands and several others are
 * transient, so each resolve gets a fresh object. Prefab-backed factories take their prefabs from
 * two injected settings objects: this installer's own Settings for login-only prefabs, and the
 * main installer's Settings for the popups it shares with that installer. Guest-specific bindings
 * are added last through a nested installer.
 */
using System;
using App;
using Zenject;
using AssetManagement;
using Guest.Installer;
using UI.BlockUI;
using UI.UIElements;
using UnityEngine;
using UnityEngine.UI;
using Demo;
using Remote.ExceptionCommands;
using TextManagement.Factories;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using Commands;
using Commands.PromiseCommands;
using Animation;
using Installers.WebInstallers;
using Users;
using Users.Controller;
using Users.Interfaces;
using Remote;
using WorldObject;
using ScheduledEvent;
using Database.Rules;
using Database.Rules.Command;
using LoginScreen;
using LoginScreen.Command;
using LoginScreen.UpdateIndicator;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;


namespace Installers
{
	public class LoginScreenInstaller : MonoInstaller
	{
		/// <summary>
		/// Injected before InstallBindings runs, so the popup prefab references used below must
		/// already be bound by an enclosing context. A required Inject with no binding makes
		/// resolution fail.
		/// </summary>
		[Inject]
		MainInstaller.Settings mainSettings = null;

		/// <summary>
		/// Supplies the login-only prefabs. It is read inside InstallBindings, so it has to be
		/// injected first, like the field above.
		/// </summary>
		[Inject]
		Settings settings = null;
		public override void InstallBindings()
		{
			// Managers and Controllers
			Container.BindInterfacesAndSelfTo<AppInitializer>().AsSingle().NonLazy();
			// NonLazy forces construction at container start, so these objects run their own
			// startup work even though nothing here asks for them.
			Container.BindInterfacesAndSelfTo<DeepLinkHandler>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<LoginScreenManager>().AsSingle().NonLazy();
            
			Container.BindInterfacesAndSelfTo<UI.UIManager>().AsSingle();
            Container.Bind<LoginScreenModel>().AsSingle();
            Container.Bind<AssetManager>().AsSingle();
            Container.Bind<NewsManager>().AsSingle();
            Container.Bind<ScheduledEventManager>().AsSingle();
            // Transient: each resolve yields a new command instance, so state held by one instance
            // is not seen through another resolve.
            Container.Bind<LoginCommand>().AsTransient();
            Container.Bind<FamilyLoginCommand>().AsTransient();
            Container.Bind<DeeplinkLoginCommand>().AsTransient();


            //Factory
            Container.BindFactory<EventLoginCanvasLoader,EventLoginCanvasLoader.Factory>().FromComponentInNewPrefab(settings.EventLoginCanvasLoaderPrefab);
            Container.BindFactory<ClassroomManager,ClassroomManager.Factory>();
            Container.BindFactory<UI.UIElements.LinearNavControl, UI.UIElements.LinearNavControl.Factory>().FromComponentInNewPrefab(settings.LinearNavPrefab). AsTransient();
            Container.Bind<ClientUpdateManager>().AsSingle();
            Container.BindFactory<MajorUpdateIndicator, MajorUpdateIndicator.Factory>().FromComponentInNewPrefab(settings.MajorUpdateIndicator);

            //WebService
            Container.Bind<IGetMyClassroomsOperation>().To<GetMyClassroomsOperation>().AsTransient().IfNotBound();
            Container.Bind<IGetClassroomOperation>().To<GetClassroomOperation>().AsTransient().IfNotBound();


            Container.Bind<UIShieldManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<SceneChange.SceneChangeManager>().AsSingle();

            //  Remote Loader Resources 
            Container.Bind<IBundleLoader>().To<BundleLoader>().AsSingle();
            Container.Bind<AssetBundleWebManager>().To<AssetBundleWebManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<LanguageLoader>().AsSingle().NonLazy();

            // Login Web Call Exceptions
            Container.Bind<IWebExceptionHandler>().To<WebExceptionHandler>().AsSingle();
            // Each of these exception commands is a single instance per container, shared by every
            // caller that resolves it.
            Container.Bind<ForbiddenExceptionCommand>().AsSingle();
            Container.Bind<NoInternetExceptionCommand>().AsSingle();
            Container.Bind<ServerProvidedMessageCommand>().AsSingle();
            Container.Bind<FallbackExceptionCommand>().AsSingle();
            Container.Bind<FailLoadRetryCommand>().AsSingle();
            Container.Bind<UnauthorizedExceptionCommand>().AsSingle();

            // No Internet Popup
            Container.Bind<NoInternetPopupController>().AsSingle();

            Container.BindFactory<Button, bool,EnableDisableButtonCommand, EnableDisableButtonCommand.Factory>();
            // Popup Factories
            Container.BindFactory<string, OkPopup, OkPopup.Factory>().FromComponentInNewPrefab(mainSettings.OkPopup);
            Container.BindFactory<string, YesNoPopup, YesNoPopup.Factory>().FromComponentInNewPrefab(mainSettings.YesNoPopup);
            Container.BindFactory<string, string, string, TwoTextButtonPopup, TwoTextButtonPopup.Factory>().FromComponentInNewPrefab(mainSettings.TwoTextButtonPopup);
            Container.BindFactory<string, string, TitleTextPopup, TitleTextPopup.Factory>().FromComponentInNewPrefab(mainSettings.TitleTextButtonPopup);
            Container.BindFactory<NoInternetPopupView, NoInternetPopupView.Factory>().FromComponentInNewPrefab(mainSettings.NoInternetPopup);
            Container.BindFactory<string, CongratulationBearPopup, CongratulationBearPopup.Factory>().FromComponentInNewPrefab(mainSettings.CongratsBearPopUp);
            Container.BindFactory<string, string, TextButtonPopup, TextButtonPopup.Factory>().FromComponentInNewPrefab(mainSettings.TextButtonPopup);
            // Builds each popup by instantiating the context prefab and resolving the popup from
            // the new subcontainer that prefab creates, so the prefab's own installers set up its
            // dependencies.
            Container.BindFactory<LoginScreen.LoginFlow.LoginPopup, LoginScreen.LoginFlow.LoginPopup.Factory>().
                     FromSubContainerResolve().
                     ByNewContextPrefab(mainSettings.LoginPanelPopup);

            // Commands
            Container.Bind<QuitGameCommand>().AsTransient();

            Container.BindFactory<string, Animator, AnimationChainablePromiseCommand, AnimationChainablePromiseCommand.Factory>();

            Container.BindFactory<ClassroomEntity, ClassroomController, ClassroomController.Factory>();
            Container.Bind<RandomAnimatorFrameCommand>().AsTransient();

            // Runs the guest installer's bindings into this same container, after all of the
            // bindings above.
            Container.Install<GuestLoginScreenInstaller>();
        }


        /// <summary>
        /// Serialized so the three prefab references can be assigned in the Unity inspector.
        /// </summary>
        [System.Serializable]
	    public class Settings
	    {
	        public GameObject EventLoginCanvasLoaderPrefab;
            public GameObject LinearNavPrefab;
            public GameObject MajorUpdateIndicator;
	    }
	}
}
