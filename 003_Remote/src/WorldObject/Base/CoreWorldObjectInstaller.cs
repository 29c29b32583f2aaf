/*
 * Zenject installer for the bindings that every world object gets in any mode: the iso adapter,
 * the orientation definition, clone and metadata components, trigger and result factories, and an
 * orientation behavior factory. It then hands the same container to the play-mode or the
 * world-edit installer, according to the injected IsPlayMode flag. Light bindings are added only
 * for objects whose data lists the Light category.
 */
using Database.Metadata;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.Models;
using Isometric.IsoOrientation.OrientationBehavior;
using TriggerSystem;
using TriggerSystem.Factories;
using TriggerSystem.Results;
using TriggerSystem.Triggers;
using Zenject;
using UnityEngine;
using WorldEditing.Behavior;
using WorldEditing.Interactions;

namespace WorldObject.Base
{
    public class CoreWorldObjectInstaller : Installer<CoreWorldObjectInstaller>
    {
        [Inject]
        private GameObject gameObject;

        /// <summary>
        /// Resolved by binding id, so the parent container must bind a bool with the Id IsPlayMode.
        /// </summary>
        [Inject(Id = "IsPlayMode")]
        private bool isPlayMode;

        [Inject]
        private BaseWorldObjectData worldObjectData;

        public override void InstallBindings()
        {
            // NonLazy makes the container create the adapter during resolution even if nothing
            // injects it.
            Container.BindInterfacesAndSelfTo<IsoObjectAdapter>()
                .AsSingle()
                .NonLazy();
            
            
            // Uses the IsoOrientationDef component already on the object, whereas the
            // FromNewComponentOn bindings below add new components.
            Container.BindInterfacesAndSelfTo<IsoOrientationDef>()
                .FromComponentOn(gameObject)
                .AsSingle();
            
            Container.Bind<ClonesBehavior>()
                .FromNewComponentOn(gameObject)
                .AsSingle();

            Container.Bind<IsoMetadata>()
                .FromNewComponentOn(gameObject)
                .AsSingle()
                .NonLazy();

            InstallTextFunctionality();

            // Takes the object and its orientation definition as inputs;
            // CustomOrientationBehaviorFactory builds the resulting IOrientationBehavior.
            Container.BindFactory<GameObject, IIsoOrientationDef, IOrientationBehavior, OrientationBehaviorFactory>()
                .FromFactory<CustomOrientationBehaviorFactory>();

            if (isPlayMode)
            {
                CoreWorldObjectPlayModeInstaller.Install(Container);
            }
            else
            {
                CoreWorldObjectWorldEditInstaller.Install(Container);
            }

            if (worldObjectData.Categories.Contains(Category.Light))
            {
                LightableObjectInstaller.Install(Container);
            }
        }

        private void InstallTextFunctionality()
        {
            Container.Bind<ITriggerable>()
                .FromFactory<TriggerController.Factory>()
                .AsSingle();

            Container.Bind<TriggerModel>()
                .AsSingle();

            // Each Create call adds another EditHasTriggerInteraction component to the same
            // object.
            Container.BindFactory<WorldEditing.Interactions.EditHasTriggerInteraction,
                    WorldEditing.Interactions.EditHasTriggerInteraction.Factory>()
                .FromNewComponentOn(gameObject);

            Container.BindFactory<TriggerType, string, ITrigger, TriggerFactory>()
                .FromFactory<CustomTriggerFactory>();
            
            Container.BindFactory<ResultType, string, IResult, ResultFactory>()
                .FromFactory<CustomResultFactory>();
        }
    }
}
