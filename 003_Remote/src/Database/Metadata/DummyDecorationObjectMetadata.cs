/*
 * Decoration metadata that is preset at construction to one fixed prefab name and asset bundle
 * path.
 */
namespace Database.Metadata
{
    public class DummyDecorationObjectMetadata : DecorationObjectMetadata
    {
        public DummyDecorationObjectMetadata()
        {
            Prefab = "conte_haricot_harpe";
            AssetBundle = "worldobjects/buildings15";
        }
    }
}
