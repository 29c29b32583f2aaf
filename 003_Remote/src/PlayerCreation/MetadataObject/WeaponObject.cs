/*
 * Character object subtype for weapons, with no extra members.
 */
namespace PlayerCreation.MetadataObject
{
    public class WeaponObject : CharacterObject
    {
    }
}
