/*
 * A generic Zenject factory that wraps every metadata entry of type TMetadata from MetadataManager
 * in a new FilterableList, with no filters applied.
 */
using System.Collections.ObjectModel;
using Database;
using Database.Metadata;
using Zenject;

namespace Utils
{
    public class MetadataListFactory<TMetadata> : IFactory<FilterableList<TMetadata>> where TMetadata : IMetadata, new()
    {
        readonly MetadataManager metadataManager;

        [Inject]
        public MetadataListFactory(MetadataManager metadataManager)
        {
            this.metadataManager = metadataManager;
        }

        public FilterableList<TMetadata> Create()
        {
            var filterableList = new FilterableList<TMetadata>
            {
                MasterList = new ReadOnlyCollection<TMetadata>(metadataManager.GetMetadata<TMetadata>())
            };

            return filterableList;
        }
    }
}
