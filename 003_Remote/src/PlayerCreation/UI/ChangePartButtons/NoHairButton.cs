/*
 * No-part button for hair, NoPartButton closed over HairMetadata.
 */
using Database.Metadata;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class NoHairButton : NoPartButton<HairMetadata>
    {
    }
}
