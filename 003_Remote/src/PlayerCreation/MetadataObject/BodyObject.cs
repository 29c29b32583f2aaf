namespace PlayerCreation.MetadataObject
{
    /// <summary>
    /// Body part; adds nothing to CharacterObject.
    /// </summary>
    public class BodyObject : CharacterObject
    {
    }
}
