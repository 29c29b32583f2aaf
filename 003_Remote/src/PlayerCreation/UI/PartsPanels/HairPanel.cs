/*
 * Specializes CharPartPanel for HairMetadata, with a parameterless Zenject factory.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.PartsPanels
{
    public class HairPanel : CharPartPanel<HairMetadata>
    {
        public class Factory : PlaceholderFactory<HairPanel> { }
    }
}
