// Asset-bundle stand-in (replaces Unity's AssetBundleManager sample): the bundle versions the game records, and the platform folder name.
using System.Collections.Generic;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        public static Dictionary<string, int> BundlesVersion { get; set; } = new Dictionary<string, int>();
    }

    public static class Utility
    {
        public static string GetPlatformName()
        {
            return "Standalone";
        }
    }
}
