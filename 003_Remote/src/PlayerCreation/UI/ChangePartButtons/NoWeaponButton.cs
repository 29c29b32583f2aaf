using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    /// <summary>
    /// No-part button that clears the WeaponMetadata component when clicked.
    /// </summary>
    public class NoWeaponButton : NoPartButton<WeaponMetadata>
    {
    }
}
