/*
 * Binds world-editor support for an NPC: its own edit interaction, dragging, a box collider and
 * the standard position validator.
 */
using IsoTools.Physics;
using UnityEngine;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using Zenject;

namespace WorldObject.NPCObject
{
    public class NPCWorldEditInstaller : Installer<NPCWorldEditInstaller>
    {
        [Inject]
        private GameObject gameObject;

        public override void InstallBindings()
        {
            Container.Bind<BaseWorldEditInteraction>().To<EditNPCInteraction>().FromNewComponentOn(gameObject).AsSingle();
            // Only the drag interaction is NonLazy; the others are added when first resolved.
            Container.Bind<BaseWorldEditInteraction>().To<EditDraggableInteraction>().FromNewComponentOn(gameObject).AsSingle().NonLazy();
            // Supplies the collider that the facade reads for SpriteHeight.
            Container.Bind<IsoBoxCollider>().FromNewComponentOn(gameObject).AsSingle();
            Container.BindInterfacesAndSelfTo<PositionValidator>().AsSingle();
        }
    }
}
