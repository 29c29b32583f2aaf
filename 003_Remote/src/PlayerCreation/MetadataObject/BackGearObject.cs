/*
 * Character object for back gear, adding an IsUnderHair flag.
 */
namespace PlayerCreation.MetadataObject
{
    public class BackGearObject : CharacterObject
    {
        public bool IsUnderHair;
    }
}
