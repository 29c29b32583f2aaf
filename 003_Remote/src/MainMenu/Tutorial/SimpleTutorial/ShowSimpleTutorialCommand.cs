/*
 * Creates a simple tutorial popup from the current TutorialText through the factory, shows it
 * through the UI manager, and returns it so callers can reach its parts, such as its hyperlinks.
 */
using Commands;
namespace MainMenu.Tutorial.SimpleTutorial
{
    public class ShowSimpleTutorialCommand : ICommand<SimpleTutorialPopup>
    {
        public string TutorialText { get; set; }

        private readonly SimpleTutorialPopup.Factory tutorialFactory;
        private readonly UI.IUIManager uiManager;

        public ShowSimpleTutorialCommand(SimpleTutorialPopup.Factory tutorialFactory, UI.IUIManager uiManager)
        {
            this.tutorialFactory = tutorialFactory;
            this.uiManager = uiManager;
        }

        public SimpleTutorialPopup Execute()
        {
            var tuto = tutorialFactory.Create(TutorialText);
            uiManager.ShowWindow(tuto);
            return tuto;
        }
    }
}
