/*
 * Instantiates a prefab through the DI container, then adds an IsoBoxCollider sized to the
 * IsoObject footprint, with its offset set to half the footprint on x and y.
 */
namespace WorldObject
{
    using IsoTools;
    using IsoTools.Physics;

    using UnityEngine;

    using Zenject;

    public class CustomPassageBlockerFactory : IFactory<GameObject, IsoObject>
    {
        private readonly DiContainer container;

        public CustomPassageBlockerFactory(DiContainer container)
        {
            this.container = container;
        }

        public IsoObject Create(GameObject prefab)
        {
            var gameObject = this.container.InstantiatePrefab(prefab);

            var isoObject = gameObject.GetComponent<IsoObject>();
            var isoBoxCollider = gameObject.AddComponent<IsoBoxCollider>();
            isoBoxCollider.size = new Vector2(isoObject.sizeX, isoObject.sizeY);
            isoBoxCollider.offset = new Vector3(isoObject.sizeX / 2, isoObject.sizeY / 2);

            return isoObject;
        }
    }
}
