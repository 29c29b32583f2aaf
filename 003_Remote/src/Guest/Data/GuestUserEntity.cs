/*
 * Builds the fixed user record for a guest: the ID int.MaxValue, a display name and a username
 * taken from localization keys, no language, and a default character.
 */
using Database.Metadata;
using I2.Loc;
using Remote.WebServices.Responses.DataModels;

namespace Guest.Data
{
    public class GuestUserEntity : UserEntity
    {
        public const int GUEST_USER_ID = int.MaxValue;

        public GuestUserEntity()
        {
            ID = GUEST_USER_ID;
            DisplayName = LocalizationManager.GetTranslation("GuestUserEntity_DisplayName");
            Username = LocalizationManager.GetTranslation("GuestUserEntity_Username");
            Language = null;
            Character = new PlayableCharacterMetadata();
        }
    }
}
