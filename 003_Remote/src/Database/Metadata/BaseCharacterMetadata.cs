/*
 * Base database row for character metadata: a primary key, the prefab and bundle names, an id for
 * each equipped part (0 means none to the appearance commands) and a head color string. GetCopy
 * makes a shallow copy of the same runtime type.
 */
using SimpleSQL;

namespace Database.Metadata
{
    public abstract class BaseCharacterMetadata
    {
        [PrimaryKey]
        public int MetadataId { get; set; }
        public string Prefab { get; set; }
        public string AssetBundle { get; set; }
        public int HeadId { get; set; }
        public int BodyId { get; set; }
        public int BackGearId { get; set; }
        public int HandGearId { get; set; }
        public int WeaponId { get; set; }
        public string HeadColor { get; set; }

        public BaseCharacterMetadata GetCopy()
        {
            return (BaseCharacterMetadata)MemberwiseClone();
        }
    }
}
