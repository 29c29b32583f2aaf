/*
 * Back gear choice button, selected when the creation metadata's BackGearId equals this button's
 * metadata ID.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangeBackGearButton : ChangeCharPartButton<BackGearMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.BackGearId == Metadata.MetadataId;
        }
    }
}
