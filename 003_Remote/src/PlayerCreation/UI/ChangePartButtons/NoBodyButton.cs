/*
 * No-part button for bodies, NoPartButton closed over BodyMetadata.
 */
using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoBodyButton : NoPartButton<BodyMetadata>
    {
    }
}
