/*
 * Assigns the injected pool of NPC metadata buttons to the ButtonPool field of the
 * RecentlyUsedPanel base class.
 */
using UI.UIElements.MetadataPanel;
using Zenject;
using Database.Metadata;

namespace WorldEditing.UIElements
{
    public class RecentlyUsedNPCPanel : RecentlyUsedPanel<INPCMetadata>
    {
        #region Construct

        [Inject]
        public void Construct(MetadataButton<INPCMetadata>.Pool bPool)
        {
            ButtonPool = bPool;
        }

        #endregion
    }
}
