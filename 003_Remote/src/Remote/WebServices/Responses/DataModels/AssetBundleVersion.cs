/*
 * Holds an asset bundle's name and integer version, read from or written to JSON through
 * Newtonsoft attributes.
 */
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
    public class AssetBundleVersion
    {
        [JsonProperty("name")]
        public string Name;

        [JsonProperty("version")]
        public int Version;
    }
}
