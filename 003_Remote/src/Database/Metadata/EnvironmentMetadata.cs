/*
 * Database row for an environment prefab, keyed by MetadataId. It holds the prefab and bundle
 * names, an icon and an extra PrefabKey string.
 */
using SimpleSQL;

namespace Database.Metadata
{
    public class EnvironmentMetadata : IMetadata
    {
        [PrimaryKey]
        public int MetadataId { get; set; }
        public string Name { get; set; }
        public string Prefab { get; set; }
        public string AssetBundle { get; set; }
        public string Icon { get; set; }
        public bool IsSpriteIcon { get; set; }
        public string PrefabKey { get; set; }
    }
}
