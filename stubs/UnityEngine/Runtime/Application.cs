// Engine stand-in (replaces Unity's UnityEngine): Application with its paths under EngineLoop.DataRoot; OpenURL prints the URL.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        Unknown = 42
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(EngineLoop.DataRoot, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                var p = Path.Combine(EngineLoop.DataRoot, "Persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string version => "1.0.0";
        public static string identifier => "com.jalnorex.constellation";
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed to English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>
        /// Only sets the flag on EngineLoop and returns.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
    }
}
