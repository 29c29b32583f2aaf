/*
 * Component holding an NPC's data: optional part GameObjects, an optional DecisionFlex AI, and
 * integer idle and walk types. The nested Factory adds this component to a given GameObject
 * through the container, tags it as an NPC, and copies the name, themes, categories and price from
 * the NPC metadata. When the icon is not a sprite, the icon GameObject loads asynchronously from
 * its asset bundle and is assigned later. The returned object may therefore still lack an Icon,
 * and a failed load is only logged.
 */
using AssetManagement;
using Database.Metadata;
using JetBrains.Annotations;
using TenPN.DecisionFlex;
using UnityEngine;
using Zenject;

namespace PlayerCreation.MetadataObject
{
    public class NPCObjectData : WorldObject.BaseWorldObjectData
    {
        [CanBeNull]
        public GameObject Weapon;
        [CanBeNull]
        public GameObject HandGear;
        [CanBeNull]
        public GameObject Body;
        [CanBeNull]
        public GameObject Head;

        [CanBeNull]
        public GameObject BackGear;
        [CanBeNull]
        public DecisionFlex AI;

        public int IdleType;
        public int WalkType;

        public class Factory : IFactory<NPCObjectData>
        {
            private readonly DiContainer container;
            private readonly AssetLoader assetLoader;
            private readonly NPCMetadata metadata;
            private readonly GameObject gameObject;

            public Factory(DiContainer container, AssetLoader assetLoader, NPCMetadata metadata, GameObject gameObject)
            {
                this.container = container;
                this.assetLoader = assetLoader;
                this.metadata = metadata;
                this.gameObject = gameObject;
            }

            public NPCObjectData Create()
            {
                // The component is added to the existing GameObject through the container, so its
                // injections are resolved too.
                var worldObject = container.InstantiateComponent<NPCObjectData>(gameObject);
                worldObject.ObjectType = WorldObject.WorldObjectType.Npc;
                worldObject.Name = metadata.Name;
                worldObject.Themes = metadata.Themes;
                worldObject.Categories = metadata.Categories;
                worldObject.Price = metadata.Price;

                if (!metadata.IsSpriteIcon)
                {
                    // Create does not wait for this load; Icon is set whenever the promise
                    // resolves.
                    assetLoader.Load<GameObject>(metadata.AssetBundle, metadata.Icon)
                        .Then(iconGameObject => worldObject.Icon = iconGameObject)
                        .Catch(Debug.LogException);
                }

                return worldObject;
            }
        }
    }
}
