/*
 * Shape of the shipped version JSON: a list of name-to-version maps under asset_versions.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Data.Local
{
    public class StreamingAssetBundleVersion
    {
        [JsonProperty("asset_versions")] public List<Dictionary<string, int>> AssetBundleVersions;
    }
}
