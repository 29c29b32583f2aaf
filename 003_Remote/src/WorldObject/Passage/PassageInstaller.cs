/*
 * Builds the dependency graph for one passage in its own container: the model, a character view
 * from a sub-container, the instantiated prefab with its IsoObject, data and view components, the
 * facade, the position validator and the edit interaction. The injected passage type then picks
 * the controller class and the child of the view that supplies the icon. Order matters because the
 * later bindings take components from the game object instantiated partway through.
 */
using System;
using Character;
using Character.View;
using Installers.ScriptableObjects;
using Isometric.IsoOrientation.Controllers;
using Isometric.IsoOrientation.Interfaces;
using JetBrains.Annotations;
using Lights;
using Worlds.Data;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using WorldObject.Base;
using Zenject;
using IsoObject = IsoTools.IsoObject;

namespace WorldObject.Passage
{
    public class PassageInstaller : Installer<PassageInstaller>
    {
        [Inject] private CharacterPrefabs characterPrefabs;

        private UnityEngine.GameObject gameObject;

        [Inject] private UnityEngine.GameObject prefab;
        [Inject] private PassageType type;

        public override void InstallBindings()
        {
            // A single PassageModel instance serves all four contracts, so lighting, orientation
            // and base world-object code share the same state.
            Container.Bind<PassageModel, ILightableModel, WorldObjectModel, IOrientationModel>()
                .To<PassageModel>()
                .AsSingle();

            Container.Bind<CharacterView>()
                .FromSubContainerResolve()
                .ByInstaller<CharacterViewInstaller>()
                .AsSingle();

            // Instantiated during binding so that the FromComponentOn bindings below and the
            // direct view lookup have a concrete object to search.
            gameObject = Container.InstantiatePrefab(prefab);
            Container.Bind<UnityEngine.GameObject>().FromInstance(gameObject).AsSingle();
            Container.Bind<IsoObject>().FromComponentOn(gameObject).AsSingle();

            // NonLazy makes the container build the facade, and with it the controller it depends
            // on, when the container starts rather than on first request.
            Container.Bind<IPassage, IWorldObject>().To<PassageFacade>().AsSingle().NonLazy();
            Container.Bind<PassageType>().FromInstance(type).AsSingle();
            Container.Bind<BaseWorldObjectData, UniqueObjectData>().To<UniqueObjectData>().FromComponentOn(gameObject)
                .AsSingle();
            CoreWorldObjectInstaller.Install(Container);
            Container.BindInterfacesAndSelfTo<PassagePositionValidator>().AsSingle();

            Container.Bind<IIsoOrientationController>().To<DecorationIsoOrientationController>().AsSingle();
            Container.Bind<BaseWorldEditInteraction>().To<EditClonesInteraction>().FromNewComponentOn(gameObject)
                .AsSingle();

            Container.Bind<PassageView>().FromComponentOn(gameObject).AsSingle();
            // The component is read directly rather than resolved, because the switch needs the
            // variant child objects while bindings are still being declared.
            var view = gameObject.GetComponent<PassageView>();
            // Intro and Outro share SubWorldPassageController, which reads the type again to
            // choose its behaviour; any other value throws.
            switch (type)
            {
                case PassageType.Entrance:
                    Container.BindInterfacesTo<WorldStartPassageController>().AsSingle().NonLazy();
                    Container.Bind<DefineObjectIcon>().FromComponentOn(view.EntrancePassage).AsSingle();
                    break;
                case PassageType.Intro:
                    Container.BindInterfacesTo<SubWorldPassageController>().AsSingle().NonLazy();
                    Container.Bind<DefineObjectIcon>().FromComponentOn(view.IntroPassage).AsSingle();
                    break;
                case PassageType.Outro:
                    Container.BindInterfacesTo<SubWorldPassageController>().AsSingle().NonLazy();
                    Container.Bind<DefineObjectIcon>().FromComponentOn(view.OutroPassage).AsSingle();
                    break;
                case PassageType.Exit:
                    Container.BindInterfacesTo<WorldEndPassageController>().AsSingle().NonLazy();
                    Container.Bind<DefineObjectIcon>().FromComponentOn(view.ExitPassage).AsSingle();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
