/*
 * Sets up window and display settings when the injected object is constructed. It takes an
 * exclusive lock file (editor and Windows standalone builds only), turns off vSync and caps the
 * frame rate, retitles the Windows window with a localized name, and switches to the last listed
 * screen resolution. The lock file stays open until Dispose. While it is open, another instance
 * that tries to open it gets an IOException and calls UnityUtils.Quit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using Remote.WebServices;
using UI;
using UnityEngine;
using UnityEngine.Networking;
using Utils;
using Zenject;
using Debug = UnityEngine.Debug;

namespace App {
    public class AppInitializer : IDisposable {
        private const string LOCK_FILE_NAME = "lock_file";

        /// <summary>
        /// Held open with FileShare.None for the object's lifetime, which is what blocks other
        /// opens. It stays null when the call that takes the lock is compiled out.
        /// </summary>
        private FileStream lockFile;

        [DllImport("user32.dll")]
        public static extern bool SetWindowText(IntPtr hwnd, string lpString);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [Inject]
        public AppInitializer() {
            EnsureOneInstance();

            // Unity ignores targetFrameRate while vSync is on, so vSync must be turned off for the
            // 45 fps cap to apply.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 45;

            UpdateWindowName();

            if (Screen.resolutions.Length != 0) {
                // The last entry is taken as the largest. The length check stops an empty list
                // from producing a default resolution with zero width and height.
                var maxResolution = Screen.resolutions.LastOrDefault();
                Screen.SetResolution(maxResolution.width, maxResolution.height, Screen.fullScreen,
                    maxResolution.refreshRate);
            }
        }

        /// <summary>
        /// Calls to this method are compiled away unless UNITY_EDITOR or UNITY_STANDALONE_WIN is
        /// defined. Dispose tolerates the null lockFile this leaves.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_STANDALONE_WIN")]
        private void EnsureOneInstance() {
            var lockFilePath = Path.Combine(Application.persistentDataPath, LOCK_FILE_NAME);

            try {
                // File.Create also opens with FileShare.None, so both branches hold the file
                // exclusively.
                lockFile = File.Exists(lockFilePath)
                    ? File.Open(lockFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None)
                    : File.Create(lockFilePath);
            } catch (IOException) {
                UnityUtils.Quit();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        private static void UpdateWindowName() {
            if (Application.platform != RuntimePlatform.WindowsPlayer &&
                Application.platform != RuntimePlatform.WindowsEditor) {
                return;
            }

            // Looks up the window by its fixed, unlocalized title and replaces that title with the
            // Game_Name translation.
            SetWindowText(FindWindow(null, "La Constellation de l'Ours"),
                I2.Loc.LocalizationManager.GetTranslation("Game_Name"));
        }

        public void Dispose() {
            lockFile?.Dispose();
            lockFile = null;
        }
    }
}
