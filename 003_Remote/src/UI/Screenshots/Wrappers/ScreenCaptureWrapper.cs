/*
 * IScreenshotTaker that saves the screen as a PNG through Unity's ScreenCapture into a folder on
 * the user's desktop, raising ScreenshotTaken once the frame has ended.
 */
using System;
using System.IO;
using RSG;
using Utils.Timer;
using UnityEngine;

namespace UI.Screenshots.Wrappers
{
    public class ScreenCaptureWrapper : IScreenshotTaker
    {
        private readonly ITimer timer;

        public event Action ScreenshotTaken;

        public ScreenCaptureWrapper(ITimer timer)
        {
            this.timer = timer;
        }

        public void TakeScreenshot(string folder)
        {
            ScreenCapture.CaptureScreenshot(GetScreenshotLocation(folder));
            // ScreenCapture writes the image at the end of the frame, so the event waits for the
            // timer's end-of-frame promise rather than firing immediately.
            timer.WaitForEndOfFrame().Then(() =>
            {
                ScreenshotTaken?.Invoke();
            });
        }

        /// <summary>
        /// Builds Desktop/folder/name.png and creates the folder if it is missing.
        /// </summary>
        private string GetScreenshotLocation(string folder)
        {
            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop), folder);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = Path.Combine(path, GetScreenshotName());
            // The name contains no dot, so ChangeExtension simply appends ".png".
            path = Path.ChangeExtension(path, ".png");
            return path;
        }

        private static string GetScreenshotName()
        {
            // Time as hours-minutes-seconds, then year-month-day with month and day unpadded; two
            // captures within one second get the same path.
            return string.Format("Screenshot_{0:HH-mm-ss_yyyy-M-d}",
                DateTime.Now);
        }
    }
}
