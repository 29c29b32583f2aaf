/*
 * Keeps per-bundle version numbers, saved as JSON in the app's persistent data folder, and
 * compares them with versions from a remote server and with versions shipped in a bundled text
 * asset. StoredData loads the file lazily on first read. SaveData rewrites the file, and both
 * loading and saving hand the stored version map to AssetBundleManager. Callers fill
 * RemoteBundleVersion, and UpdateBundleVersion copies one entry from it into the stored data and
 * saves at once. IsBundleStreamed decides whether the shipped copy is current and records such
 * bundles in StreamedBundles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles;
using Installers;
using Newtonsoft.Json;
using UnityEngine;
using Environment = System.Environment;

namespace Data.Local
{
    public class LocalDataManager
    {
        /// <summary>
        /// Starts with a slash because it is appended straight to Application.persistentDataPath
        /// with no separator.
        /// </summary>
        private const string FILE_NAME = "/cdo_storedData.dat";
        private readonly ProjectInstaller.Settings settings;
        private LocalStoredData storedData;
        private Dictionary<string, int> streamingAssetBundleVersion;

        public LocalDataManager(ProjectInstaller.Settings settings)
        {
            this.settings = settings;
        }

        public LocalStoredData StoredData
        {
            get
            {
                // A load that fails or finds no file still sets a fresh instance, so the file is
                // read at most once. A null assigned through the setter makes the next read load
                // again.
                if(storedData == null)
                    LoadData();
                return storedData;
            }
            set { storedData = value; }
        }

        public readonly Dictionary<string, int> RemoteBundleVersion = new Dictionary<string, int>();
        public readonly List<string> RemoteVersionValidatedUrl = new List<string>();
        private readonly List<string> streamedBundles = new List<string>();

        public List<string> StreamedBundles
        {
            get { return streamedBundles; }
        }

        public void SaveData()
        {
            var json = JsonConvert.SerializeObject(storedData);
            // File.Create truncates any existing file, so each save rewrites the whole state.
            var file = File.Create(Application.persistentDataPath + FILE_NAME);

            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            using(var writer = new StreamWriter(file))
                writer.Write(json);

            AssetBundleManager.BundlesVersion = storedData.BundlesVersion;
        }

        public static void DestroySavedData()
        {
            File.Delete(Application.persistentDataPath + FILE_NAME);
        }

        private void LoadData()
        {
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            var file = new FileInfo(Application.persistentDataPath + FILE_NAME);
            // A missing or zero-length file gives empty defaults without any parse attempt.
            if(!file.Exists || file.Length <= 0)
                storedData = new LocalStoredData();
            else
            {
                try
                {
                    using(var reader = new StreamReader(File.Open(Application.persistentDataPath + FILE_NAME, FileMode.Open)))
                    {
                        // JSON consisting of the literal null deserializes to null, hence the
                        // fallback to defaults.
                        storedData = JsonConvert.DeserializeObject<LocalStoredData>(reader.ReadToEnd()) ?? new LocalStoredData();
                    }
                }
                catch(Exception e)
                {
                    // Unreadable or corrupt data is logged and replaced with defaults. The bad
                    // file stays on disk until the next SaveData overwrites it.
                    Debug.LogException(e);
                    storedData = new LocalStoredData();
                }
            }

            AssetBundleManager.BundlesVersion = storedData.BundlesVersion;
        }

        public void UpdateBundleVersion(string bundleName)
        {
            // RemoteBundleVersion must already hold bundleName. If it does not, the dictionary
            // indexer throws KeyNotFoundException before anything is saved.
            if(StoredData.BundlesVersion.ContainsKey(bundleName))
                StoredData.BundlesVersion[bundleName] = RemoteBundleVersion[bundleName];
            else
                StoredData.BundlesVersion.Add(bundleName, RemoteBundleVersion[bundleName]);

            SaveData();
        }

        public int GetBundleVersion(string bundleName)
        {
            // A bundle that was never recorded reports version 0.
            if(!StoredData.BundlesVersion.ContainsKey(bundleName))
                return 0;
            return StoredData.BundlesVersion[bundleName];
        }

        private int GetStreamingAssetBundleVersion(string bundleName)
        {
            if(streamingAssetBundleVersion == null)
            {
                // Parsed once from the settings text asset and cached, so later calls reuse the
                // same dictionary.
                var assetData = JsonConvert.DeserializeObject<StreamingAssetBundleVersion>(settings.StreamedBundleVersion.text);
                streamingAssetBundleVersion = new Dictionary<string, int>();
                foreach(var assetBundleVersion in assetData.AssetBundleVersions)
                {
                    // Only the first pair of each map is used; for example [{ui:3},{maps:5}] gives
                    // ui→3 and maps→5. A name repeated across maps makes Add throw.
                    streamingAssetBundleVersion.Add(assetBundleVersion.First().Key, assetBundleVersion.First().Value);
                }
            }

            if(!streamingAssetBundleVersion.ContainsKey(bundleName))
                return 0;
            return streamingAssetBundleVersion[bundleName];
        }

        public bool IsBundleStreamed(string bundleName)
        {
            // Shipped 3 and remote 2 gives true. A bundle unknown to both sides compares 0 >= 0,
            // so it also counts as streamed.
            var res = GetStreamingAssetBundleVersion(bundleName) >= GetRemoteServerBundleVersion(bundleName);
            if(res)
                streamedBundles.Add(bundleName);

            return res;
        }

        public int GetRemoteServerBundleVersion(string bundleName)
        {
            // Returns 0 for any bundle the server versions have not supplied.
            if(!RemoteBundleVersion.ContainsKey(bundleName))
                return 0;
            return RemoteBundleVersion[bundleName];
        }
    }
}
