/*
 * Body metadata type that adds nothing to CharacterObjectMetadata.
 */
namespace Database.Metadata
{
    public class BodyMetadata : CharacterObjectMetadata
    {
    }
}
