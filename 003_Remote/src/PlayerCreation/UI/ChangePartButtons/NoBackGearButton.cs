/*
 * No-part button for back gear, NoPartButton closed over BackGearMetadata.
 */
using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoBackGearButton : NoPartButton<BackGearMetadata>
    {
    }
}
