/*
 * Specializes CharPartPanel for WeaponMetadata, with a parameterless Zenject factory.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.PartsPanels
{
    public class WeaponPanel : CharPartPanel<WeaponMetadata>
    {
        public class Factory : PlaceholderFactory<WeaponPanel> { }
    }
}
