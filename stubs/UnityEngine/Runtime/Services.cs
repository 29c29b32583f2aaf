// Engine stand-in (replaces Unity's cloud services and platform hooks): crash reports, analytics, remote settings, screenshots, Android bridge; they do nothing on the desktop.
// The remote settings are read from RemoteSettings.json in the data folder, else from the one the game ships in its resources.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        private static Dictionary<string, object> values;

        public static event UpdatedEventHandler Updated;

        private static Dictionary<string, object> Values => values ??= Load();

        private static Dictionary<string, object> Load()
        {
            var file = Path.Combine(EngineLoop.DataRoot, "RemoteSettings.json");
            file = File.Exists(file) ? file : Path.Combine(EngineLoop.ResourcesRoot, "RemoteSettings.json");
            return File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
        }

        internal static void Reset()
        {
            values = null;
            Updated = null;
        }

        public static void ForceUpdate()
        {
            // Drops the cached values so the file is read again on next access, and raises Updated
            // at once instead of after a server fetch.
            values = null;
            Updated?.Invoke();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? Convert.ToString(v) : defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) ? Convert.ToBoolean(v) : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The image is always a blank 1x1 PNG rather than the screen contents, and superSize
            // is ignored.
            File.WriteAllBytes(path, new Texture2D(1, 1).EncodeToPNG());
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject " + className + " exists only on Android");
        }

        protected AndroidJavaObject()
        {
        }

        /// <summary>
        /// Returns the default value of T without calling anything.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => default;

        public void Call(string methodName, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName) => default;

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new PlatformNotSupportedException("AndroidJavaClass " + className + " exists only on Android");
        }
    }
}

namespace UnityEngine.CrashReportHandler
{
    public static class CrashReportHandler
    {
        private static readonly Dictionary<string, string> Metadata = new Dictionary<string, string>();

        /// <summary>
        /// Kept in memory only; nothing is reported anywhere.
        /// </summary>
        public static void SetUserMetadata(string key, string value) => Metadata[key] = value;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled
    }

    public static class Analytics
    {
        /// <summary>
        /// The event is dropped and AnalyticsDisabled returned.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName) => AnalyticsResult.AnalyticsDisabled;

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => AnalyticsResult.AnalyticsDisabled;
    }
}
