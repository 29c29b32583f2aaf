/*
 * Registers, in a Zenject container, the services that world editing needs: mouse handling,
 * factories for commands, iso objects and UI pieces, position validators, chainable-object control
 * and pathfinding. The four helper methods only split the bindings into groups, and
 * InstallBindings calls each of them once. Every prefab comes from the injected Settings. Zenject
 * injects Settings into this installer before InstallBindings runs, so Settings must be resolvable
 * from the parent container.
 */
using WorldEditing.Behavior.Dragging;
using WorldEditing.Commands;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.Components;
using WorldEditing.Managers;
using WorldEditing.UIElements;
using WorldEditing.UIElements.AllTriggersPanel;
using WorldEditing.UIElements.Chainable;
using WorldObject;
using WorldObject.Passage;
using Zenject;
using UnityEngine;
using Isometric;
using IsoTools;

namespace Installers
{
    public class SubWorldEditModeInstaller : Installer<SubWorldEditModeInstaller>
    {

        [Inject]
        private Settings settings;

        public override void InstallBindings()
        {
            // BindInterfacesAndSelfTo also registers every interface the manager implements, so
            // Zenject calls any IInitializable, ITickable or IDisposable methods it has.
            Container.BindInterfacesAndSelfTo<WEMouseManager>().AsSingle();

            Container.BindFactory<IPassage, GoToSubworldObjectCommand, GoToSubworldObjectCommand.Factory>();

            // Each Create call takes an IsoObject, instantiates BasePrefab and returns its
            // IsoObjectBase component, which receives the IsoObject argument through injection.
            Container.BindFactory<IsoObject, IsoObjectBase,IsoObjectBase.Factory>()
                .FromComponentInNewPrefab(settings.BasePrefab);

            InstallUI();
            InstallValidators();
            InstallChainables();

            Container.BindFactory<IWorldObject, ConfirmObjectCommand, ConfirmObjectCommand.Factory>();
            
            // Play mode installs pathfinding too, so it is present whichever mode the subworld
            // runs in.
            PathfindingInstaller.Install( Container );
        }

        private void InstallUI()
        {
            // The prefab is instantiated once when the container starts, not on first request. The
            // same instance is also registered as IInitializable, so Zenject calls its Initialize.
            Container.Bind(typeof(MobileDragControl),typeof(IInitializable)).FromComponentInNewPrefab(settings.MobileDragControl).AsSingle().NonLazy();

            // Each button receives the IsoOrientationType passed to Create, and every instance is
            // named "ChainDragButton" in the scene hierarchy.
            Container.BindFactory<Isometric.IsoOrientation.IsoOrientationType, ChainDragButton, ChainDragButton.Factory>()
                .FromComponentInNewPrefab(settings.ChainableArrowsPrefab)
                .WithGameObjectName("ChainDragButton");
            InstallAllTriggersPanel();
        }
        
        private void InstallAllTriggersPanel()
        {
            // Callers ask for WorldObjectTriggerBlock.Factory, but it builds a TriggerBlock
            // component from TriggerBlockPrefab for the given IWorldObject.
            Container.BindFactory<IWorldObject, TriggerBlock, WorldObjectTriggerBlock.Factory>()
                .FromComponentInNewPrefab(settings.TriggerBlockPrefab);
            
            // Intro and outro blocks take no argument and are returned as plain TriggerBlock,
            // built from their own prefabs.
            Container.BindFactory<TriggerBlock, IntroTriggerBlock.Factory>()
                .FromComponentInNewPrefab(settings.IntroTriggerBlockPrefab);

            Container.BindFactory<TriggerBlock, OutroTriggerBlock.Factory>()
                .FromComponentInNewPrefab(settings.OutroTriggerBlockPrefab);
            Container.BindFactory<AllTriggersPanel, AllTriggersPanel.Factory>()
                .FromComponentInNewPrefab(settings.AllTriggersPanelPrefab);
        }

        private void InstallValidators()
        {
            // One PositionValidator is shared, but the commands are transient, so each resolve
            // gets a new command and no state is carried from one validation to the next.
            Container.Bind<PositionValidator>().AsSingle();
            Container.Bind<ValidateDropAreaCommand>().AsTransient();
            Container.Bind<ReorganizeDepthCommand>().AsTransient();
            Container.Bind<CheckIfSameTypeAtPosCommand>().AsTransient();
            Container.Bind<ValidateNpcReceiverCommand>().AsTransient();
            
        }

        private void InstallChainables()
        {
            Container.BindInterfacesAndSelfTo<ChainableControlManager>().AsSingle();
            Container.Bind<BulldozerManager>().AsSingle();
        }

        /// <summary>
        /// Serializable so Unity can show and edit the prefab references in the inspector.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public GameObject BasePrefab;
            public GameObject ChainableArrowsPrefab;

            public GameObject MobileDragControl;
            
            public GameObject AllTriggersPanelPrefab;
            public GameObject TriggerBlockPrefab;
            public GameObject IntroTriggerBlockPrefab;
            public GameObject OutroTriggerBlockPrefab;
        }
    }
}
