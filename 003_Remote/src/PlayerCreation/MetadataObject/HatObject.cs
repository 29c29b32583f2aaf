/*
 * Character object subtype for hats, with no extra members.
 */
namespace PlayerCreation.MetadataObject
{
    public class HatObject : CharacterObject
    {
    }
}
