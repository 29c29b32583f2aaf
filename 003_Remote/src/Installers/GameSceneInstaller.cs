/*
 * Binds the services of the game scene: world and subworld controllers, filterable metadata lists,
 * trigger-result factories, screenshot services, text commands, scheduled events and remote
 * bridges. Two choices are made at install time: the subworld prefab depends on the optional
 * challenge rules, and the text and world remote bridges depend on demo mode.
 * WebGameSceneInstaller adds more bindings into this same container partway through. worldModel
 * and challengeCombo are optional, so they stay null when no outer binding exists.
 */
using Character;
using Character.View;
using Com.LuisPedroFonseca.ProCamera2D;
using Commands.PromiseCommands;
using Database.Metadata;
using Demo;
using Demo.Installer;
using Installers.ScriptableObjects;
using Installers.WebInstallers;
using Isometric;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using ScheduledEvent;
using TextManagement;
using TextManagement.Command;
using UI.Screenshots;
using UI.Screenshots.Wrappers;
using UnityEngine;
using Utils;
using WorldObject;
using Worlds;
using Worlds.Data;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;
using DecorationObjectMetadata = Database.Metadata.DecorationObjectMetadata;

namespace Installers
{
	public class GameSceneInstaller : Installer<GameSceneInstaller>
	{
		[Inject] private DemoManager demoManager;

		[Inject(Optional = true)] private WorldModel worldModel;
		[Inject(Optional = true)] private ChallengeCombo challengeCombo;
		[Inject] private SubWorldPrefabs subWorldPrefabs;

		public override void InstallBindings()
		{
			this.Container.Bind<ZoomManager>().AsSingle();
			this.Container.Bind<ITextEntryManager>().To<TextEntryManager>().AsSingle();
			

			
			Container.BindInterfacesAndSelfTo<WorldController>().AsSingle();
			Container.Bind<IslandConfigurationHelper>().AsSingle();
			
			// The prefab is picked once here, so every subworld the factory creates uses the same
			// prefab.
			GameObject subWorldPrefab = GetSubworldPrefab();

			// Each Create(model, int) instantiates a new copy of the prefab with its own context
			// running SubWorldInstaller, then resolves the SubWorldController from that context.
			Container.BindFactory<SubWorldModel, int, SubWorldController, SubWorldController.Factory>()
			         .FromSubContainerResolve().ByNewContextPrefab<SubWorldInstaller>(subWorldPrefab);
			Container.BindFactory<SubWorldEntity, SubWorldModel, SubWorldModel.Factory>();

			// NonLazy builds these lists when the container starts instead of on first request.
			Container.Bind<FilterableList<DecorationObjectMetadata>>().FromFactory<DecorationObjectListFactory>()
			         .AsSingle().NonLazy();

			Container.Bind<FilterableList<INPCMetadata>>().FromFactory<NPCListFactory>().AsSingle().NonLazy();

			Container.Bind<FilterableList<UniqueObjectMetadata>>().FromFactory<MetadataListFactory<UniqueObjectMetadata>>()
			         .AsSingle().NonLazy();
			
			Container.BindFactory<TextEntry, WorldObjectType, TriggerSystem.TriggerData.TriggerResultData, TriggerSystem.Factories.WorldObjectBarkTriggerResultFactory>()
			         .FromFactory<TriggerSystem.Factories.CustomWorldObjectTriggerResultFactory>();
			Container.BindFactory<int, TriggerSystem.TriggerData.TriggerResultData, TriggerSystem.Factories.ChangeSubWorldTriggerResultFactory>()
			         .FromFactory<TriggerSystem.Factories.CustomChangeSubWorldTriggerResultFactory>();
			Container.BindFactory<TriggerSystem.TriggerData.TriggerResultData, TriggerSystem.Factories.ExitPlayModeTriggerResultFactory>()
			         .FromFactory<TriggerSystem.Factories.CustomExitPlayModeTriggerResultFactory>();
			
			// The platform flag decides which screenshot implementation is bound; the mobile
			// wrapper is bound to all its interfaces as well as its own type.
			if (Constants.PlatformDefinition.IS_MOBILE)
			{
				Container.BindInterfacesAndSelfTo<ScreenshotManagerWrapper>().AsSingle();
			}
			else
			{
				Container.Bind<IScreenshotTaker>().To<ScreenCaptureWrapper>().AsSingle();
			}
			Container.BindInterfacesAndSelfTo<TakeScreenshotManager>().AsSingle();
			Container.Bind<ScreenshotModel>().AsSingle();
			
			// Each Create adds an IsoVisualContainer component to a new, empty GameObject.
			Container.BindFactory<IsoVisualContainer, IsoVisualContainer.Factory>()
			         .FromNewComponentOnNewGameObject();


			Container
				.BindFactory<TextEntry, HasRecentCommentCommand, HasRecentCommentCommand.Factory>()
				.AsTransient();

			Container
				.BindFactory<TextEntry, HasRecentRevisionCommand, HasRecentRevisionCommand.Factory>()
				.AsTransient();

			// Looks up a component already present in the scene, so resolution fails if no
			// ProCamera2DPixelPerfect exists there.
			this.Container.Bind<ProCamera2DPixelPerfect>().FromComponentInHierarchy().AsSingle();
			
			
			
			Container
				.Bind<ScheduledEventManager>()
				.AsSingle();
			
			// Only ScreenshotCanvas receives this CharacterView, built inside a subcontainer from
			// CharacterViewInstaller.
			this.Container.Bind<CharacterView>().FromSubContainerResolve().ByInstaller<CharacterViewInstaller>()
			    .WhenInjectedInto<ScreenshotCanvas>();

			WebGameSceneInstaller.Install(Container);

			// In demo mode, all three remote-facing bindings are resolved from subcontainers
			// installed by DemoWorldEditInstaller instead of the web-backed implementations.
			if (demoManager.DemoMode)
			{
				Container.Bind<ITextWebManager>().FromSubContainerResolve().ByInstaller<DemoWorldEditInstaller>().AsSingle();

				Container.Bind<IWorldRemoteBridge>().FromSubContainerResolve().ByInstaller<DemoWorldEditInstaller>()
				         .AsSingle();

				Container.BindFactory<SubWorldModel, ISubWorldRemoteBridge, SubWorldRemoteBridge.Factory>()
				         .FromSubContainerResolve().ByInstaller<DemoWorldEditInstaller>();
				
			}
			else
			{
				Container.Bind<ITextWebManager>().To<TextWebManager>().AsSingle();
				
				this.Container.Bind<IWorldRemoteBridge>().To<WorldRemoteBridge>().AsSingle();

				Container.BindFactory<SubWorldModel, ISubWorldRemoteBridge, SubWorldRemoteBridge.Factory>()
				         .To<SubWorldRemoteBridge>();
			}
		}

		/// <summary>
		/// With a challenge whose SubWorldSize is Small, this returns SmallSubworld, and with any
		/// other size it returns BigSubworld. With no challenge injected it also returns
		/// BigSubworld.
		/// </summary>
		private GameObject GetSubworldPrefab()
		{
			if (challengeCombo != null)
			{
				if (challengeCombo.Challenge.Rules.SubWorldSize != SubWorldSize.Small)
				{
					return subWorldPrefabs.BigSubworld;
				}

				return subWorldPrefabs.SmallSubworld;
			}
			else
			{
				return subWorldPrefabs.BigSubworld;
			}
		}
	}
}
