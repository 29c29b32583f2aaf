/*
 * No-part button for hats, NoPartButton closed over HatMetadata.
 */
using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoHatButton : NoPartButton<HatMetadata>
    {
    }
}
