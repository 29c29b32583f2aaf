using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    /// <summary>
    /// Weapon choice button, selected when the creation metadata's WeaponId equals this button's
    /// metadata ID.
    /// </summary>
    public class ChangeWeaponButton : ChangeCharPartButton<WeaponMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.WeaponId == Metadata.MetadataId;
        }
    }
}
