/*
 * Character object subtype for heads, with no extra members.
 */
namespace PlayerCreation.MetadataObject
{
    public class HeadObject : CharacterObject
    {
    }
}
