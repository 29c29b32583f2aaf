/*
 * Hand gear choice button, selected when the creation metadata's HandGearId equals this button's
 * metadata ID.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangeHandGearButton : ChangeCharPartButton<HandGearMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.HandGearId == Metadata.MetadataId;
        }
    }
}
