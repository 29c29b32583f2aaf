/*
 * Character object subtype that adds no members to CharacterObject.
 */
namespace PlayerCreation.MetadataObject
{
    public class AIObject : CharacterObject
    {
    }
}
