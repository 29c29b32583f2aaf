/*
 * Prefab metadata whose Uniqueness enum is stored through the integer UniquenessId column.
 */
using SimpleSQL;

namespace Database.Metadata
{
    public class UniqueObjectMetadata : BasePrefabMetadata
    {
        public int UniquenessId { get { return (int)Uniqueness; } set { Uniqueness = (Uniqueness)value; } }
        [Ignore] public Uniqueness Uniqueness { get; set; }
    }
}
