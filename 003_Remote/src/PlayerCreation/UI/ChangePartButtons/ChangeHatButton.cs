/*
 * Hat choice button, selected when the creation metadata's HatId equals this button's metadata ID.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangeHatButton : ChangeCharPartButton<HatMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.HatId == Metadata.MetadataId;
        }
    }
}
