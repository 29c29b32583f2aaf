/*
 * Zenject factory that creates a MetadataButtonPanel for a metadata type from a GameObject
 * argument.
 */
using UnityEngine;
using Zenject;

namespace UI.UIElements.MetadataPanel
{
    public class PanelFactory<TMetadata> : PlaceholderFactory<GameObject, MetadataButtonPanel<TMetadata>> where TMetadata : Database.Metadata.IMetadata
    {
        [Inject]
        public PanelFactory()
        {
        }
    }
}
