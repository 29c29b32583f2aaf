/*
 * Counts how many entries in a decoration list carry an IsoMetadata whose MetadataID equals the
 * given id.
 */
using System.Collections.ObjectModel;
using System.Linq;
using WorldObject;

namespace Utils
{
    public static class AssetCounter
    {
        public static int CountObjWithSameId(ReadOnlyCollection<DecorationObjectData> indexedList, int id)
        {
            // Each entry must have an IsoMetadata component, and an empty list yields 0.
            var count = indexedList.Count(data => data.GetComponent<IsoMetadata>().MetadataID == id);

            return count;
        }
    }
}
