/*
 * No-part button for hand gear, NoPartButton closed over HandGearMetadata.
 */
using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoHandGearButton : NoPartButton<HandGearMetadata>
    {
    }
}
