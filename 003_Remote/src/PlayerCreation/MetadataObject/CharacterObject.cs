/*
 * Base for character part objects, adding IsPlayCharGear to ConvertToMetaObject.
 */
using Database.Metadata;

namespace PlayerCreation.MetadataObject
{
    public class CharacterObject : ConvertToMetaObject
    {
        public bool IsPlayCharGear;
    }
}
