/*
 * In play mode, non-walkable decorations get an isometric rigidbody, and every 2D collider under
 * the object is switched off.
 */
using Database.Metadata;
using IsoTools.Physics;
using Lights;
using UnityEngine;
using Zenject;

namespace WorldObject.DecorationObject
{
    public class DecorationPlayModeInstaller : Installer<DecorationPlayModeInstaller>
    {
        [Inject]
        private GameObject gameObject;

        [Inject]
        private DecorationObjectData objectData;

        [InjectOptional]
        private ILightable lightable;

        public override void InstallBindings()
        {
            if (objectData.IsWalkable == false)
            {
                // NonLazy adds the rigidbody component during installation rather than on first
                // request.
                Container.Bind<IsoRigidbody>().FromNewComponentOn(gameObject).AsSingle().NonLazy();
            }
            DisableAllColliders();
        }

        private void DisableAllColliders()
        {
            // Without an includeInactive argument, colliders on inactive children are not found
            // and stay unchanged.
            var colliders = gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var coll in colliders )
            {
                coll.enabled = false;
            }
        }
    }
}
