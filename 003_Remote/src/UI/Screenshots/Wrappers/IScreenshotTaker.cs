/*
 * Takes a screenshot into a folder and signals completion through an event.
 */
using System;

namespace UI.Screenshots.Wrappers
{
    public interface IScreenshotTaker
    {
        event Action ScreenshotTaken;

        void TakeScreenshot(string folder);
    }
}
