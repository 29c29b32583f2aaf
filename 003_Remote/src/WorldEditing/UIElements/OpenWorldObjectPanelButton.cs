/*
 * Gives OpenPanelButton the decoration-object metadata panel factory, which it uses to create that
 * panel on the first click.
 */
using UI.UIElements.MetadataPanel;
using Zenject;
using Database.Metadata;

namespace WorldEditing.UIElements
{
    internal class OpenWorldObjectPanelButton : OpenPanelButton<DecorationObjectMetadata>
    {
        #region Construct

        [Inject]
        public void Construct(PanelFactory<DecorationObjectMetadata> factory)
        {
            PanelFactory = factory;
        }

        #endregion
    }
}
