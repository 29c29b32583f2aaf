namespace Database.Metadata
{
    /// <summary>
    /// Common interface for all editable content.
    /// </summary>
    public interface IMetadata
    {
        /// <summary>
        /// AssetBundle, Icon and Prefab are names held as strings, not loaded assets.
        /// </summary>
        string AssetBundle { get; set; }
        string Icon { get; set; }
        int MetadataId { get; set; }
        string Name { get; set; }
        string Prefab { get; set; }
        bool IsSpriteIcon { get; set; }
    }
}
