/*
 * Body choice button, selected when the creation metadata's BodyId equals this button's metadata
 * ID.
 */
using Database.Metadata;
using Zenject;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangeBodyButton : ChangeCharPartButton<BodyMetadata>
    {
        protected override bool ValidateIfSelected()
        {
            return CharacterCreationManager.Metadata.BodyId == Metadata.MetadataId;
        }
    }
}
