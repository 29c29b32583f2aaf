/*
 * Captures the screen into the album folder, naming the file from the given name, a local
 * timestamp and the file type. It then raises OnScreenshotSaved with that path.
 */
using System;
using System.IO;
using UnityEngine;

namespace UI.Screenshots
{
    public static class ScreenshotManager
    {
        public static event Action<string> OnScreenshotSaved;

        public static void SaveScreenshot(string fileName, string albumName, string fileType)
        {
            var path = Path.Combine(albumName, string.Format("{0}_{1:yyyy-M-d_HH-mm-ss}.{2}", fileName, DateTime.Now, fileType));
            ScreenCapture.CaptureScreenshot(path);
            OnScreenshotSaved?.Invoke(path);
        }
    }
}
