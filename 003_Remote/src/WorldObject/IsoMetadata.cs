/*
 * Exposes an object's instance id, prefab id and world-object interface, read from the injected
 * model on every access. The getters read fields set by Construct, so they work only after
 * injection.
 */
namespace WorldObject
{
    using System;

    using UnityEngine;
    using WorldObject.Base;
    using Zenject;

    public class IsoMetadata : MonoBehaviour
    {
        private WorldObjectModel model;

        private IWorldObject worldObject;

        [Inject]
        public void Construct(
            WorldObjectModel model, IWorldObject worldObject)
        {
            this.worldObject = worldObject;
            this.model = model;
        }

        public Guid InstanceID => this.model.InstanceId;

        public int MetadataID => this.model.PrefabId;

        public IWorldObject WorldObject => this.worldObject;
    }
}
