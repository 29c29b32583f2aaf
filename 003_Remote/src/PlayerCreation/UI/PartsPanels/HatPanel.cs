/*
 * Specializes CharPartPanel for HatMetadata, with a parameterless Zenject factory.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.PartsPanels
{
    public class HatPanel : CharPartPanel<HatMetadata>
    {
        public class Factory : PlaceholderFactory<HatPanel> { }
    }
}
