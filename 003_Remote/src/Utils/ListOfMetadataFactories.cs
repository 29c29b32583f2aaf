/*
 * Zenject factories that build FilterableLists of metadata from MetadataManager. Each Create call
 * queries the manager again, so each call returns a new list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Database;
using Database.Metadata;
using Zenject;

namespace Utils
{
    public class DecorationObjectListFactory : IFactory<FilterableList<DecorationObjectMetadata>>
    {
        readonly MetadataManager metadataManager;

        [Inject]
        public DecorationObjectListFactory(MetadataManager metadataManager)
        {
            this.metadataManager = metadataManager;
        }

        public FilterableList<DecorationObjectMetadata> Create()
        {
            // Decoration metadata flagged as NPC is left out here because NPCListFactory includes
            // it.
            var list = metadataManager.GetMetadata<DecorationObjectMetadata>()
                .Where(metadata => metadata.IsNPC == false).ToList();

            var filterableList = new FilterableList<DecorationObjectMetadata>
            {
                MasterList = new ReadOnlyCollection<DecorationObjectMetadata>(list)
            };

            return filterableList;
        }
    }

    public class NPCListFactory : IFactory<FilterableList<INPCMetadata>>
    {
        readonly MetadataManager metadataManager;

        [Inject]
        public NPCListFactory(MetadataManager metadataManager)
        {
            this.metadataManager = metadataManager;
        }

        public FilterableList<INPCMetadata> Create()
        {
            // NPC entries come first, and decorations flagged IsNPC are appended after them, both
            // exposed through INPCMetadata.
            var list = metadataManager.GetMetadata<NPCMetadata>()
                .Select(metadata => (INPCMetadata)metadata)
                .ToList();

            list.AddRange(metadataManager.GetMetadata<DecorationObjectMetadata>()
                .Where(metadata => metadata.IsNPC)
                .Select(metadata => (INPCMetadata)metadata)
                .ToList());

            // Setting MasterList raises FilteredMetadataChanged, but no one can be subscribed yet.
            var filterableList = new FilterableList<INPCMetadata>
            {
                MasterList = new ReadOnlyCollection<INPCMetadata>(list)
            };

            return filterableList;
        }
    }
}
