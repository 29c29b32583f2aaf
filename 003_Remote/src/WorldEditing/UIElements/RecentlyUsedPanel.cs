/*
 * Keeps a most-recently-used strip of metadata buttons drawn from a pool. AddItem moves an
 * existing button with the same MetadataId to the front. Otherwise it returns the last button to
 * the pool when no inactive button is left, then spawns a new button as the first sibling.
 */
using System.Collections.Generic;
using System.Linq;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using Zenject;
using WorldEditing.UIElements;

namespace WorldEditing.UIElements
{
    [System.Serializable]
    public abstract class RecentlyUsedPanel<TMetadata> : MonoBehaviour where TMetadata : Database.Metadata.IMetadata, Database.Metadata.IPriced
    {
        /// <summary>
        /// Must be assigned before AddItem runs, because AddItem dereferences it.
        /// </summary>
        protected MetadataButton<TMetadata>.Pool ButtonPool;
        [Inject]
        public void Construct()
        {}

        public void AddItem(TMetadata metadata, Sprite image)
        {
            List<MetadataButton<TMetadata>> children = GetComponentsInChildren<MetadataButton<TMetadata>>().ToList();
            // Matching is by MetadataId, so re-adding a known item reorders the strip instead of
            // creating a duplicate button.
            var child = children.Find(x => x.Metadata.MetadataId == metadata.MetadataId);

            if (child != null)
            {
                // move child to first position
                child.transform.SetAsFirstSibling();
                return;
            }

            // Example: with a pool of 5 and all 5 in use, children[4] is despawned before
            // spawning. Since new and reused entries move to the front, that is the least recently
            // added or reused one.
            if (ButtonPool.NumInactive == 0)
            {
                ButtonPool.Despawn(children[ButtonPool.NumTotal - 1]);
                children.RemoveAt(ButtonPool.NumTotal - 1);
            }
            
            MetadataButton<TMetadata> metadataButton = ButtonPool.Spawn(metadata);
            metadataButton.transform.SetParent(transform, false);
            metadataButton.transform.SetAsFirstSibling();
            
            // Only AddWorldEditObjectButtons get the small price style; other button types keep
            // the style they were spawned with.
            var addWorldEditObjectButtons = metadataButton.GetComponent<AddWorldEditObjectButtons<TMetadata>>();
            if (addWorldEditObjectButtons != null)
            {
                addWorldEditObjectButtons.SetSmallStyle();
            }
        }
    }
}
