/*
 * Character object subtype for hair, with no extra members.
 */
namespace PlayerCreation.MetadataObject
{
    public class HairObject : CharacterObject
    {
    }
}
