/*
 * Gives OpenPanelButton the NPC metadata panel factory, which it uses to create the panel on the
 * first click.
 */
using Zenject;
using Database.Metadata;
using UI.UIElements.MetadataPanel;

namespace WorldEditing.UIElements
{
    internal class OpenNPCPanelButton : OpenPanelButton<INPCMetadata>
    {
        #region Construct

        [Inject]
        public void Construct(PanelFactory<INPCMetadata> factory)
        {
            PanelFactory = factory;
        }

        #endregion
    }
}
