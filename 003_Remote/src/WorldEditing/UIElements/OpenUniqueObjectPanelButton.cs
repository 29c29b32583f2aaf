/*
 * Gives OpenPanelButton the unique-object metadata panel factory, which it uses to create that
 * panel on the first click.
 */
using UI.UIElements.MetadataPanel;
using Zenject;
using Database.Metadata;

namespace WorldEditing.UIElements
{
    internal class OpenUniqueObjectPanelButton : OpenPanelButton<UniqueObjectMetadata>
    {
        #region Construct

        [Inject]
        public void Construct(PanelFactory<UniqueObjectMetadata> factory)
        {
            PanelFactory = factory;
        }

        #endregion
    }
}
