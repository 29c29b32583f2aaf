/*
 * A tutorial manager with an extra entry point for startup.
 */
namespace UI.Slides.Managers
{
    public interface IWETutorialManager : ITutorialManager
    {
        void ShowTutorialAtStart();
    }
}
