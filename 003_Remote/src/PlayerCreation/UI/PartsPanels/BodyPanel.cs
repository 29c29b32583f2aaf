/*
 * Specializes CharPartPanel for BodyMetadata, with a parameterless Zenject factory.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.PartsPanels
{
    public class BodyPanel : CharPartPanel<BodyMetadata>
    {
        public class Factory : PlaceholderFactory<BodyPanel> { }
    }
}
