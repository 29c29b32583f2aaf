/*
 * State saved by LocalDataManager as JSON. A fresh instance starts with an empty bundle-version
 * map.
 */
using System;
using System.Collections.Generic;

namespace Data.Local
{
    [Serializable]
    public class LocalStoredData
    {
        public bool IsMinimalAssetLoaded;
        public DateTime SpreadsheetLastUpdate = DateTime.MinValue;
        public Dictionary<string, int> BundlesVersion = new Dictionary<string, int>();
    }
}
