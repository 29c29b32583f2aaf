/*
 * Shows a tutorial, optionally only once, and reports whether one is available.
 */
namespace UI.Slides.Managers
{
    public interface ITutorialManager
    {
        void ShowTutorial(bool showOnce = false);
        bool IsAvailable();
    }
}
