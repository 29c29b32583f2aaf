/*
 * Combines the metadata, theme and price contracts, adding no members of its own.
 */
namespace Database.Metadata
{
    public interface INPCMetadata : IMetadata, IThemed, IPriced
    {
    }
}
