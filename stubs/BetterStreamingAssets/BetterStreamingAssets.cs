// Streaming-assets stand-in (replaces the BetterStreamingAssets plug-in): opens asset bundles by their path under Application.streamingAssetsPath.
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    private static string root;

    public static void Initialize()
    {
        root = Application.streamingAssetsPath;
    }

    public static AssetBundle LoadAssetBundle(string path)
    {
        return AssetBundle.LoadFromFile(Path.Combine(root ?? Application.streamingAssetsPath, path));
    }
}
