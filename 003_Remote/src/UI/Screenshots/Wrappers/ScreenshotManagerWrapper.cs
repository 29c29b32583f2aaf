/*
 * IScreenshotTaker that saves a JPG named "Screenshot" into the given folder through a static
 * ScreenshotManager, relaying its saved callback as ScreenshotTaken.
 */
using System;

namespace UI.Screenshots.Wrappers
{
    public class ScreenshotManagerWrapper : IScreenshotTaker, IDisposable
    {
        public ScreenshotManagerWrapper()
        {
            // The static event keeps this instance referenced until Dispose unsubscribes.
            ScreenshotManager.OnScreenshotSaved += OnScreenshotSaved;
        }

        public void Dispose()
        {
            ScreenshotManager.OnScreenshotSaved -= OnScreenshotSaved;
        }

        public void TakeScreenshot(string folder)
        {
            ScreenshotManager.SaveScreenshot("Screenshot", folder, "jpg");
        }

        public event Action ScreenshotTaken;

        private void OnScreenshotSaved(string s)
        {
            ScreenshotTaken?.Invoke();
        }
    }
}
