/*
 * Fills the per-NPC container. It binds the model and metadata, then builds the character view and
 * runs the appearance command at once. Next come the facade, the iso object, the NPC data,
 * orientation, AI and text bindings, then the core world-object bindings, and finally either the
 * play-mode or the world-edit installer.
 */
using Character;
using Character.Commands;
using Character.Controller;
using Character.Factory;
using Commands.PromiseCommands.Interfaces;
using Database.Metadata;
using Installers.ScriptableObjects;
using Isometric;
using Isometric.Pathfinding.Agents;
using IsoTools;
using IsoTools.Physics;
using PlayerCreation.MetadataObject;
using TenPN.DecisionFlex;
using UnityEngine;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using WorldObject.Base;
using Zenject;

namespace WorldObject.NPCObject
{
	public class NPCObjectInstaller : Installer<NPCObjectInstaller>
	{
		[Inject(Id = "IsPlayMode")]
		private bool isPlayMode;

		[Inject]
		private NPCMetadata metadata;

		[Inject]
		private NPCObjectModel model;

		public override void InstallBindings()
		{
			// One model instance answers requests for the NPC model, the base world-object model
			// and the orientation model.
			Container.Bind<NPCObjectModel, WorldObjectModel, IOrientationModel>().FromInstance(model).AsSingle();
			Container.Bind<NPCMetadata>().FromInstance(metadata).AsSingle();

			InitializeNPCView();

			// NonLazy builds the facade during setup, so its iso-world registration happens
			// without an explicit resolve.
			Container.Bind<INPCObject, IWorldObject>().To<NPCObjectFacade>().AsSingle().NonLazy();
			// The iso object comes from a factory rather than from a component on an instantiated
			// prefab.
			Container.Bind<IsoObject>().FromFactory<CharacterIsoObjectFactory>().AsSingle();
			Container.Bind<BaseWorldObjectData, NPCObjectData>().To<NPCObjectData>().FromFactory<NPCObjectData, NPCObjectData.Factory>()
				.AsSingle();
			Container.BindInterfacesTo<CharacterIsoOrientationController>().AsSingle();
			// Bound as itself too, because the facade injects the concrete AIController.
			Container.BindInterfacesAndSelfTo<AIController>().AsSingle();
			Container.Bind<TextManagement.Providers.ITextEntryProvider>().To<TextManagement.Providers.GenericTextEntryProvider>().AsSingle();
			Installer<CoreWorldObjectInstaller>.Install(Container);

			if (isPlayMode)
			{
				Installer<NPCPlayModeInstaller>.Install(Container);
			}
			else
			{
				Installer<NPCWorldEditInstaller>.Install(Container);
			}
		}

		private void InitializeNPCView()
		{
			// The appearance command is created and executed during installation, right after the
			// view bindings it is installed alongside.
			Installer<CharacterViewInstaller>.Install(Container);
			((IPromiseCommand)Container.Instantiate<NPCAppearanceFromMetaCommand>()).Execute();
		}
	}
}
