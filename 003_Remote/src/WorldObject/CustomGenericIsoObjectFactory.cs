/*
 * Zenject factory that instantiates a prefab through the DI container, so its components get
 * injected, and returns the IsoObject on the new root.
 */
using IsoTools;
using UnityEngine;

namespace WorldObject
{
    using Zenject;

    public class CustomGenericIsoObjectFactory : IFactory<GameObject, IsoObject>
    {
        private readonly DiContainer container;

        public CustomGenericIsoObjectFactory(DiContainer container)
        {
            this.container = container;
        }

        public IsoObject Create(GameObject prefab)
        {
            return this.container.InstantiatePrefab(prefab).GetComponent<IsoObject>();
        }
    }
}
