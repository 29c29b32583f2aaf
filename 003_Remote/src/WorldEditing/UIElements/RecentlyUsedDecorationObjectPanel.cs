/*
 * Assigns the injected pool of decoration-object metadata buttons to the ButtonPool field of the
 * RecentlyUsedPanel base class.
 */
using UI.UIElements.MetadataPanel;
using Zenject;
using Database.Metadata;

namespace WorldEditing.UIElements
{
    public class RecentlyUsedDecorationObjectPanel : RecentlyUsedPanel<DecorationObjectMetadata>
    {
        #region Construct

        [Inject]
        public void Construct(MetadataButton<DecorationObjectMetadata>.Pool bPool)
        {
            ButtonPool = bPool;
        }

        #endregion
    }
}
