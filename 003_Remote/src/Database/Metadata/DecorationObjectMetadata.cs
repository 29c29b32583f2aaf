/*
 * Decoration prefab metadata with an NPC flag. Two instances are equal only when the other is this
 * type with the same IsNPC and BasePrefabMetadata's comparison also holds.
 */
namespace Database.Metadata
{
    public class DecorationObjectMetadata : BasePrefabMetadata, INPCMetadata, IMetadata, IThemed, ICategorized, IPriced
    {
        public bool IsNPC { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as DecorationObjectMetadata;
            if(other == null || this.IsNPC != other.IsNPC)
                return false;

            return base.Equals(obj);
        }
    }
}
