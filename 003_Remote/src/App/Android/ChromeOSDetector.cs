/*
 * Wraps an Android Java detector object, built from the application context of Unity's current
 * activity, and forwards two boolean queries to it: one about ChromeOS and one about a hardware
 * keyboard.
 */
using UnityEngine;

namespace App.Android {
    public class ChromeOSDetector {
        private readonly AndroidJavaObject chromebookDetector;

        public ChromeOSDetector() {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<AndroidJavaObject>("currentActivity")
                .Call<AndroidJavaObject>("getApplicationContext");

            chromebookDetector = new AndroidJavaObject("com.nanomonx.chromebookdetection.ChromebookDetector", activity);
        }

        public bool IsRunningInChromeOS => chromebookDetector.Call<bool>("isRunningInChromeOS");
        public bool HasHardwareKeyboard => chromebookDetector.Call<bool>("isHardwareKeyboardAvailable");
    }
}
