/*
 * Binds everything one player character needs into the current container: its model, character
 * view, the facade, mouse and keyboard control, an iso object from a factory, orientation, iso
 * collider and rigidbody, a turn-based actor, the iso agent, a decision component and two
 * collision feelers. Once the bindings are in place, it applies the player's appearance from the
 * player metadata.
 */
using Character;
using Character.Commands;
using Character.Controller;
using Character.Factory;
using Installers;
using Isometric.IsoOrientation.Models;
using Isometric.Pathfinding.Agents;
using IsoTools;
using IsoTools.Physics;
using TenPN.DecisionFlex;
using TurnManagement;
using UnityEngine;
using Users.Interfaces;
using Zenject;
using IsoOrientation = Isometric.IsoOrientation;

namespace WorldObject.Player
{
    public class PlayerCharacterInstaller : Installer<PlayerCharacterInstaller>
    {
        private GameObject gameObject;

        [Inject] private Installers.PlayModeInstaller.Settings settings;

        public override void InstallBindings()
        {
            Container.Bind<PlayerCharacterModel, Base.WorldObjectModel, Base.IOrientationModel>().To<PlayerCharacterModel>()
                .AsSingle();

            // GameObject is resolved only after this installer has run, and the component bindings
            // below all attach to that object.
            Installer<CharacterViewInstaller>.Install(Container);

            gameObject = Container.Resolve<GameObject>();

            Container.Bind<IPlayerCharacter>().To<PlayerCharacterFacade>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Isometric.Player.MouseControlled>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Isometric.Player.KeyboardMovable>().AsSingle().NonLazy();
            Container
                .Bind<IsoObject>().FromFactory<CharacterIsoObjectFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<IsoObjectAdapter>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<IsoOrientationDef>().FromComponentOn(gameObject).AsSingle();
            Container.BindInterfacesTo<CharacterIsoOrientationController>().AsSingle().NonLazy();
            Container.Bind<IsoBoxCollider>().FromNewComponentOn(gameObject).AsSingle();
            Container.Bind<IsoRigidbody>().FromNewComponentOn(gameObject).AsSingle();

            Container.Bind<ITurnBasedActor>().To<TurnBasedActor>().FromNewComponentOn(gameObject).AsSingle();
            Container.BindInterfacesAndSelfTo<IsoAgent>().AsSingle();
            Container.Bind<DecisionFlex>().FromNewComponentOn(gameObject).AsSingle();
            // Both feelers come from the same prefab and are told apart by ID and game object
            // name; AsCached gives each ID a single shared instance.
            Container.Bind<CollisionFeeler>().WithId("leftFeeler").FromComponentInNewPrefab(settings.Feeler)
                .WithGameObjectName("leftFeeler")
                .AsCached();
            Container.Bind<CollisionFeeler>().WithId("rightFeeler").FromComponentInNewPrefab(settings.Feeler)
                .WithGameObjectName("rightFeeler")
                .AsCached();

            InitializeAppearance();
        }

        /// <summary>
        /// Runs while bindings are still being installed, so IPlayer must already be resolvable
        /// from this container or a parent; the command gets its dependencies from the container.
        /// </summary>
        private void InitializeAppearance()
        {
            var command = Container.Instantiate<PCAppearanceFromMetaCommand>();
            var metadata = Container.Resolve<IPlayer>().Metadata;
            command.Setup(metadata);
            command.Execute();
        }
    }
}
