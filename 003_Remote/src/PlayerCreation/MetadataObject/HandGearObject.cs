/*
 * Character object subtype for hand gear, with no extra members.
 */
namespace PlayerCreation.MetadataObject
{
    public class HandGearObject : CharacterObject
    {
    }
}
