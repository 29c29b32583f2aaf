/*
 * Binds world-editor interactions for a decoration. Dragging is always bound. Then exactly one
 * cloning style is chosen: chainable, composite or plain. Every branch adds another
 * BaseWorldEditInteraction, so consumers that resolve all of them receive several.
 */
using Database.Metadata;
using IsoTools.Physics;
using UnityEngine;
using WorldEditing.Behavior;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using Zenject;
using Isometric.IsoOrientation.Models;

namespace WorldObject.DecorationObject
{
    public class DecorationWorldEditInstaller : Installer<DecorationWorldEditInstaller>
    {
        [Inject]
        private GameObject gameObject;

        public override void InstallBindings()
        {
            // NonLazy adds the drag component immediately; the later interactions are added only
            // when resolved.
            Container.Bind<BaseWorldEditInteraction>().To<EditDraggableInteraction>().FromNewComponentOn(gameObject).AsSingle().NonLazy();

            var dataObject = gameObject.GetComponent<DecorationObjectData>();
            // Optional component, hence the null check before IsCompositeObject.
            var orientationDef = gameObject.GetComponent<IsoOrientationDef>();

            if (dataObject.IsChainable)
            {
                Container.Bind<BaseWorldEditInteraction>().To<EditNoClonesInteraction>().FromNewComponentOn(
                    gameObject).AsSingle();
                Container.Bind<BaseWorldEditInteraction>().To<EditChainableInteraction>().FromNewComponentOn(gameObject).AsSingle();
                Container.BindInterfacesAndSelfTo<ChainablePositionValidator>().FromNewComponentOn(gameObject).AsSingle();
                Container.Bind<ChainableWorldObjectBehavior>().FromNewComponentSibling();
                // Returning early means chainable objects get ChainablePositionValidator and never
                // the plain PositionValidator bound below.
                return;
            }
            else if (orientationDef != null && orientationDef.IsCompositeObject)
            {
                // Composite objects pair their clone interaction with a behaviour component on the
                // same object.
                Container.Bind<BaseWorldEditInteraction>().To<EditCompositeClonesInteraction>().FromNewComponentOn(gameObject).AsSingle();
                Container.Bind<CompositeClonesBehavior>().FromNewComponentOn(gameObject).AsSingle();
            }
            else
            {
                Container.Bind<BaseWorldEditInteraction>().To<EditClonesInteraction>().FromNewComponentOn(gameObject).AsSingle();
            }

            Container.BindInterfacesAndSelfTo<PositionValidator>().AsSingle();
        }
    }
}
