/*
 * Base row for priced, themed and categorized prefabs stored through SimpleSQL. Themes and
 * Categories are marked Ignore, so they are not table columns.
 */
using System.Collections.Generic;
using SimpleSQL;

namespace Database.Metadata
{
    public abstract class BasePrefabMetadata : IMetadata, IThemed, ICategorized, IPriced
    {
        [PrimaryKey]
        public int MetadataId { get; set; }
        public string Name { get; set; }
        public string Prefab { get; set; }
        public string AssetBundle { get; set; }
        public string Icon { get; set; }
        public bool IsSpriteIcon { get; set; }
        public int Price { get; set; }
        [Ignore] public List<Theme> Themes { get; set; }
        [Ignore] public List<Category> Categories { get; set; }

        /// <summary>
        /// Two instances are equal when both derive from this class and share a MetadataId, even if
        /// they are different subclasses. GetHashCode returns the id itself, which keeps hashing
        /// consistent with this rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BasePrefabMetadata;
            return other != null && MetadataId == other.MetadataId;
        }

        public override int GetHashCode()
        {
            return MetadataId;
        }
    }
}
