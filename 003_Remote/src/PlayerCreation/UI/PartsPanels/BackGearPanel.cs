/*
 * Specializes CharPartPanel for BackGearMetadata, with a parameterless Zenject factory.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.PartsPanels
{
    public class BackGearPanel : CharPartPanel<BackGearMetadata>
    {
        public class Factory : PlaceholderFactory<BackGearPanel> { }
    }
}
