/*
 * Hair choice button, selected when the creation metadata's HairId equals this button's metadata
 * ID.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangeHairButton : ChangeCharPartButton<HairMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.HairId == Metadata.MetadataId;
        }
    }
}
