/*
 * Registers the dependency-injection bindings for the world-editing scene: prefab-backed factories
 * for windows and buttons, memory pools for recently used object buttons, per-object command
 * factories, and the singletons that run editing, timing and autosave. The bindings made depend on
 * three injected values read during InstallBindings: whether a challenge combo exists (and its
 * state and rules), whether demo mode is on, and the concrete user type. The three private Install
 * helpers run near the start of InstallBindings. WriteAsYouBuildInstaller and GameSceneInstaller
 * install into the same container. Every prefab reference comes from the serializable Settings.
 */
using System;
using MainMenu.Controllers;
using MainMenu.Views;
using Commands;
using DebugSpecific;
using Zenject;
using SceneChange;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using Database;
using Database.Metadata;
using Database.Rules;
using Demo;
using Demo.Command;
using Demo.Installer;
using Demo.Service;
using Remote.ExceptionCommands.WorldEdit;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using UI;
using UI.Behaviors;
using UI.Slides.Managers;
using UI.UIElements;
using UI.UIElements.Challenges;
using UI.UIElements.MetadataPanel;
using Users;
using Users.Interfaces;
using WorldEditing;
using WorldEditing.Behavior;
using WorldEditing.ChangeTitle;
using WorldEditing.Commands;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.GameModes.IntroMode;
using WorldEditing.Managers;
using WorldEditing.Models;
using WorldEditing.UIElements;
using WorldEditing.UIElements.Subworld;
using WorldEditing.UIElements.TextEditor;
using WorldEditing.UIElements.TopPanel;
using WorldEditing.WriteAsYouBuild;
using WorldObject;
using Worlds.Interfaces;
using Worlds.Models;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using DG.Tweening.Core;
using IsoTools;
using UI.Navigation;
using UnityEngine.Serialization;

namespace Installers
{
	public class WorldEditingInstaller : MonoInstaller
	{

		/// <summary>
		/// Optional fields stay null when no parent context binds them, and InstallBindings checks
		/// for that null to pick a fallback binding. The plain [Inject] fields must already be
		/// bound, or the installer cannot be injected.
		/// </summary>
		[InjectOptional] ChallengeCombo challengeCombo;
		[Inject] DemoManager demoManager;
		[InjectOptional] IWorldModel loadedWorldModel;
		[Inject] Settings settings;
		[Inject] IUser user;

		public override void InstallBindings ()
		{
			// Each Create call instantiates a fresh copy of the prefab and returns its
			// AddSubworldBtn component.
			Container.BindFactory<AddSubworldBtn, AddSubworldBtn.Factory> ()
			         .FromComponentInNewPrefab (settings.AddSubworldBtnPrefab);

			// Any bool injected with the id IsPlayMode in this container resolves to false.
			Container.BindInstance (false).WithId ("IsPlayMode");

			InstallFactories ();
			InstallWorldObjectButtonPanel ();
			InstallControlFactories ();
			Container.BindFactory<IsoObject, IFlipColliders, FlipCollidersFactory> ()
			         .To<FlipColliderAndBase> ();

			// The condition keeps WEUIManager from being handed its own binding. The next binding
			// gives it a UIManager for IUIManager instead.
			Container.BindInterfacesAndSelfTo<WEUIManager> ()
			         .AsSingle ()
			         .WhenNotInjectedInto<WEUIManager> ();

			Container.Bind<IUIManager> ()
			         .To<UIManager> ()
			         .AsSingle ()
			         .WhenInjectedInto<WEUIManager> ();

			Container.BindFactory<BaseUIWindow, PausePlayTimerWhileWindowOpenCommand, PausePlayTimerWhileWindowOpenCommand.Factory> ();
			// NonLazy builds the manager when the container starts, even if nothing requests it.
			// The same applies to AutoSaveManager and HandlesScreenshotEvent below.
			Container.BindInterfacesAndSelfTo<WorldEditingManager> ()
			         .AsSingle ()
			         .NonLazy ();

			Container.BindInterfacesAndSelfTo<WEStateModel> ().AsSingle ();
			// The true argument makes the search include inactive children of the context.
			Container.Bind<ProCamera2DPanAndZoom> ().FromComponentInChildren (true);

			Container.BindInterfacesAndSelfTo<PlayTimer> ().AsSingle ();

			Container.BindInterfacesAndSelfTo<ChronoController> ().AsSingle ();

			Container.BindInterfacesAndSelfTo<AutoSaveManager> ()
			         .AsSingle ()
			         .NonLazy ();

			Container.Bind<HandlesScreenshotEvent> ().AsSingle ().NonLazy ();
			// A new WorldEditConsoleCommands component is added beside the object that receives
			// the injection.
			Container.Bind<IConsoleCommand> ().To<WorldEditConsoleCommands> ().FromNewComponentSibling ();

			Container.BindInterfacesAndSelfTo<WordCountController> ().AsSingle ();

			// Transient commands give every consumer its own instance. The panel-opening and
			// start-challenge commands below are AsSingle and shared.
			Container.Bind<UpdateChallengeCombo> ().AsTransient ();
			Container.Bind<PreUserObjectCreationCommand> ().AsTransient ();
			Container.Bind<DeleteSubworldCommand> ().AsTransient ();
			Container.Bind<OpenSubworldPanelCommand> ().AsSingle ();
			Container.Bind<OpenSingleSubWorldChallengePanelCommand> ().AsSingle ();
			Container.Bind<DuplicateSubworldCommand> ().AsTransient ();
			Container.Bind<OpenTextEditorCommand> ().AsTransient ();
			Container.Bind<ShowGeneralCommentCommand> ().AsTransient ();
			Container.BindFactory<GameScene, CantSaveChangeSceneCommand, CantSaveChangeSceneCommand.Factory> ().AsTransient ();
			Container.Bind<StartChallengeCommand> ().AsSingle ();
			Container.Bind<NavSwitcher<INavElement>> ().AsTransient ();
			Container.BindFactory<LinearNavControl, LinearNavControl.Factory> ()
				.FromComponentInNewPrefab (settings.StartChallengeNavPrefab).AsTransient ();

			Container.Bind<MetadataManager> ().AsSingle();

			// With no challenge combo from a parent context, BlankChallengeComboFactory supplies
			// one, so ChallengeCombo is always resolvable.
			if (challengeCombo == null)
			{
				Container.Bind<ChallengeCombo> ().FromFactory<BlankChallengeComboFactory> ().AsSingle ();
			}
			else
			{
				// Only a NEW user challenge gets the info view factory, its controller and the
				// title instruction window. In other states these stay unbound.
				if (challengeCombo.UserChallenge.UserChallengeState == Constants.UserChallengeStates.NEW)
				{
					Container.BindFactory<NewChallengeInfoView, ChallengeInfoView.Factory<NewChallengeInfoView>> ()
					         .FromComponentInNewPrefab (settings.NewChallengeInfoPrefab);

					Container.Bind<ChallengeInfoController<NewChallengeInfoView>> ().AsSingle ();

					Container.Bind<TitleInstructionWindow> ()
					         .FromComponentInNewPrefab (settings.TitleInstructionPrefab)
					         .AsTransient ();
				}
				// The write-as-you-build bindings go into this same container, and they rely on
				// its Settings already being bound.
				if (challengeCombo.Challenge.Rules.UseWriteAsYouBuild)
				{
					WriteAsYouBuildInstaller.Install (Container);
				}
			}

			Container.Bind<ChangeTitleController> ().AsSingle ();
			Container.Bind<IntroModeExplanationController> ().AsSingle ();

			Container.BindFactory<ChangeTitleView, ChangeTitleView.Factory> ()
			         .FromComponentInNewPrefab (settings.ChangeTitlePrefab);
			Container.BindFactory<IntroModeExplanationPopup, IntroModeExplanationPopup.Factory> ()
			         .FromComponentInNewPrefab (settings.IntroModePopupPrefab);
			Container.BindFactory<IntroBlockPopup, IntroBlockPopup.Factory> ()
			         .FromComponentInNewPrefab (settings.IntroBlockPopupPrefab);

			if (demoManager.DemoMode)
			{
				Container.BindInterfacesAndSelfTo<WeDemoTutorialManager> ().AsSingle ();
				// In demo mode, sending and saving are resolved from a sub-container built by
				// DemoWorldEditInstaller rather than bound to the normal commands.
				Container.Bind<ISendToTeacherCommand> ().FromSubContainerResolve ().ByInstaller<DemoWorldEditInstaller> ().AsTransient();
				Container.Bind<ISaveWorldCommand> ().FromSubContainerResolve ().ByInstaller<DemoWorldEditInstaller> ().AsTransient();
				Container.Bind<SubWorldPanelModel> ().To<DemoSubWorldPanelModel> ().AsSingle ();

				Container.BindFactory<TextEntry, ISaveTextEntryCommand, SaveTextEntryCommand.Factory> ()
						 .FromFactory<DemoSaveTextEntryCommand.ConcreteFactory> ();
			}
			else
			{
				Container.BindInterfacesAndSelfTo<WETutorialManager> ().AsSingle ();
				Container.Bind<ISendToTeacherCommand> ().To<SendToTeacherCommand> ().AsTransient ();

				Container.Bind<SubWorldPanelModel> ().AsSingle ();

				// IfNotBound skips this binding when this container already holds one for the same
				// contract.
				Container.BindFactory<TextEntry, ISaveTextEntryCommand, SaveTextEntryCommand.Factory> ()
				         .FromFactory<SaveTextEntryCommand.ConcreteFactory> ()
				         .IfNotBound ();

				// Matches on the runtime type of the user. A Student saves the world together with
				// the challenge, and a Manager uses the manager save. Any other user type gets no
				// ISaveWorldCommand from here.
				switch (user)
				{
					case Student _:
						Container.Bind<ISaveWorldCommand> ().To<SaveWorldAndChallengeCommand> ().AsTransient ();
						break;
					case Manager _:
						Container.Bind<ISaveWorldCommand> ().To<SaveManagerWorldCommand> ().AsTransient ();
						break;
				}
			}

			GameSceneInstaller.Install (Container);

			// A world model bound by a parent context takes priority. Only when there is none is a
			// new WorldModel singleton bound.
			if (loadedWorldModel == null)
			{
				Container.Bind<IWorldModel> ().To<WorldModel> ().AsSingle ();
			}
		}

		/// <summary>
		/// Each filter prefab is bound as a bare instance visible only to its custom factory, so
		/// that factory can instantiate it without exposing a general GameObject binding.
		/// </summary>
		private void InstallFactories ()
		{
			Container.BindInstance (settings.ThemeFilterButtonPrefab)
			         .WhenInjectedInto<FilterThemeButton.CustomFactory> ();

			Container.BindFactory<ThemeEntity, FilterThemeButton, FilterThemeButton.Factory> ()
			         .FromFactory<FilterThemeButton.CustomFactory> ();

			Container.BindInstance (settings.CategoryFilterButtonPrefab)
			         .WhenInjectedInto<WorldEditing.UIElements.FilterCategoryButton.CustomFactory> ();

			Container.BindFactory<Category, FilterCategoryButton, FilterCategoryButton.Factory> ()
			         .FromFactory<WorldEditing.UIElements.FilterCategoryButton.CustomFactory> ();

			// Each Create call instantiates the text editor prefab as its own context, runs
			// TextEditorInstaller inside it with the text entry and world object, and resolves the
			// ITextEditor from it.
			Container.BindFactory<TextEntry, IWorldObject, ITextEditor, TextEditorController.Factory> ()
			         .FromSubContainerResolve ()
			         .ByNewContextPrefab<TextEditorInstaller> (settings.TextEditorWindow);

			Container.BindFactory<SubWorldPanelController, SubWorldPanelController.Factory> ()
			         .FromComponentInNewPrefab (settings.SubWorldPanelPrefab);

			Container.BindFactory<SingleSubWorldChallengePanel, SingleSubWorldChallengePanel.Factory> ()
			         .FromComponentInNewPrefab (settings.SingleSubWorldChallengePanelPrefab);

			// The SubWorldModel and the Boolean are passed to the new button as creation
			// arguments.
			Container.BindFactory<SubWorldModel, Boolean, SelectSubWorldBtn, SelectSubWorldBtn.Factory> ()
			         .FromComponentInNewPrefab (settings.SelectSubworldBtnPrefab);

			Container.BindFactory<TeacherMenuWindow, TeacherMenuWindow.Factory> ()
			         .FromComponentInNewPrefab (settings.TeacherMenuPrefab);

			Container.BindFactory<SaveEntity, SaveEntity.Factory> ()
			         .FromFactory<SaveEntity.CustomFactory> ();

			Container.BindFactory<TeacherWorldSettingsWindow, TeacherWorldSettingsWindow.Factory> ()
				.FromComponentInNewPrefab (settings.TeacherWorldSettingsWindow);
		}

		/// <summary>
		/// The pools hold a fixed number of buttons, 3 for NPCs and 5 for decorations. Unused
		/// buttons are parked under the named transform groups, and each pool is visible only to
		/// its recently-used panel.
		/// </summary>
		private void InstallWorldObjectButtonPanel ()
		{
				Container.BindMemoryPool<MetadataButton<INPCMetadata>, MetadataButton<INPCMetadata>.Pool> ()
					     .WithFixedSize (3)
					     .FromComponentInNewPrefab (settings.AddNPCButtonPrefab)
					     .WithGameObjectName ("AddNPCButton")
					     .UnderTransformGroup ("UnusedNPCButtons")
					     .WhenInjectedInto<RecentlyUsedNPCPanel> ();

				Container.BindMemoryPool<MetadataButton<DecorationObjectMetadata>, MetadataButton<DecorationObjectMetadata>.Pool> ()
					     .WithFixedSize (5)
					     .FromComponentInNewPrefab (settings.AddIsoObjectButtonPrefab)
					     .WithGameObjectName ("AddDecorationObjectButton")
					     .UnderTransformGroup ("UnusedDecorationButtons")
					     .WhenInjectedInto<RecentlyUsedDecorationObjectPanel> ();
					     

				// A request for a metadata button creates the matching concrete subclass through
				// that subclass's custom factory.
				Container.BindFactory<INPCMetadata, MetadataButton<INPCMetadata>, MetadataButton<INPCMetadata>.Factory> ()
					     .To<AddNPCButton> ().FromFactory<AddNPCButton.CustomFactory> ();

				Container.BindFactory<DecorationObjectMetadata, MetadataButton<DecorationObjectMetadata>, MetadataButton<DecorationObjectMetadata>.Factory> ()
					     .To<AddDecorationObjectButton> ().FromFactory<AddDecorationObjectButton.CustomFactory> ();

				Container.BindFactory<UniqueObjectMetadata, MetadataButton<UniqueObjectMetadata>, MetadataButton<UniqueObjectMetadata>.Factory> ()
					     .To<AddUniqueObjectButton> ().FromFactory<AddUniqueObjectButton.CustomFactory> ();
			
				// Each panel factory receives a GameObject and builds the panel class for one
				// metadata kind.
				Container.BindFactory<GameObject, MetadataButtonPanel<DecorationObjectMetadata>, PanelFactory<DecorationObjectMetadata>> ()
						 .To<DecorationObjectPanel> ().FromFactory<DecorationObjectPanel.Factory> ();

				Container.BindFactory<GameObject, MetadataButtonPanel<UniqueObjectMetadata>, PanelFactory<UniqueObjectMetadata>> ()
						 .To<UniqueObjectPanel> ().FromFactory<UniqueObjectPanel.Factory> ();

				Container.BindFactory<GameObject, MetadataButtonPanel<INPCMetadata>, PanelFactory<INPCMetadata>> ()
						 .To<NPCObjectPanel> ().FromFactory<NPCObjectPanel.Factory> ();
		}

		/// <summary>
		/// Each object-control command is created for one specific IWorldObject, passed to the
		/// factory's Create.
		/// </summary>
		private void InstallControlFactories ()
		{
			Container.BindFactory<IWorldObject, CancelObjectCommand, CancelObjectCommand.Factory> ();
			Container.BindFactory<IWorldObject, DuplicateObjectCommand, DuplicateObjectCommand.Factory> ();
			Container.BindFactory<IWorldObject, RotateObjectCommand, RotateObjectCommand.Factory> ();
			Container.BindFactory<IWorldObject, SelectObjectCommand, SelectObjectCommand.Factory> ();
			Container.BindFactory<IWorldObject, TrashObjectCommand, TrashObjectCommand.Factory> ();
		}

		/// <summary>
		/// Serializable so its prefab references can be assigned in the inspector and injected into
		/// the installers.
		/// </summary>
		[Serializable]
		public class Settings
		{
			public GameObject AddIsoObjectButtonPrefab;
			public GameObject AddNPCButtonPrefab;
			public GameObject AddSubworldBtnPrefab;
			public GameObject AddUniqueObjectButtonPrefab;
			public GameObject CategoryFilterButtonPrefab;
			public GameObject ChangeTitlePrefab;
			public GameObject NewChallengeInfoPrefab;
			public GameObject NpcBubble;
			public GameObject NpcSelectedPrefab;
			public GameObject ObjectBubble;
			public Material ObjectOverlayMaterial;
			public GameObject ObjectPanel;
			public GameObject SelectSubworldBtnPrefab;
			public GameObject SingleSubWorldChallengePanelPrefab;
			public GameObject StartChallengeNavPrefab;
			public GameObject SubWorldPanelPrefab;
			public GameObject TeacherMenuPrefab;
			/// <summary>
			/// Typed as the window component rather than a GameObject, yet still used as the prefab
			/// for its factory.
			/// </summary>
			public TeacherWorldSettingsWindow TeacherWorldSettingsWindow;
			public GameObject TextEditorWindow;
			public GameObject ThemeFilterButtonPrefab;
			public GameObject IntroModePopupPrefab;
			public GameObject IntroBlockPopupPrefab;
			/// <summary>
			/// Values stored under the name HowToChangeTitlePrefab still load into this field.
			/// </summary>
			[FormerlySerializedAs("HowToChangeTitlePrefab")]
			public GameObject TitleInstructionPrefab;
			public GameObject UniqueBubble;
		}
	}
}
