/*
 * Shows a teacher a simple text tutorial for the current main-menu section and sends a link inside
 * that text to the teacher platform. ShowTutorial picks a localized text per section, runs the
 * simple tutorial command, and subscribes to the hyperlink event of the popup it gets back. It
 * keeps that hyperlink component so the next call can unsubscribe from it first. When the link
 * with the expected ID is clicked, the handler fills the platform command with the current
 * classroom's ID and a section-specific relative URL, then executes it.
 */
using I2.Loc;
using MainMenu.Elements;
using UI;
using Remote.Commands;
using UI.Behaviors;
using UI.Screens;
using UI.Slides.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Users.Interfaces;
using Zenject;
using MainMenu.Tutorial.SimpleTutorial;

namespace MainMenu.Tutorial
{
    public class MainMenuTeacherTutorialManager : ITutorialManager
    {
        private const string DEEPLINK_ID = "teacherplatform";

        private readonly AsyncNavSwitcher<IMainMenuElement> navSwitcher;
        private OpenHyperlinks openHyperlinks;
        private readonly OpenTeacherPlatformCommand openTeacherPlatformCommand;
        private readonly ShowSimpleTutorialCommand showTutoCommand;
        private readonly IClassroomManager classroomManager;

        public MainMenuTeacherTutorialManager(
            AsyncNavSwitcher<IMainMenuElement> navSwitcher,
            ShowSimpleTutorialCommand showTutoCommand,
            OpenTeacherPlatformCommand openTeacherPlatformCommand,
            IClassroomManager classroomManager)
        {
            this.showTutoCommand = showTutoCommand;
            this.navSwitcher = navSwitcher;
            this.openTeacherPlatformCommand = openTeacherPlatformCommand;
            this.classroomManager = classroomManager;
        }

        public void ShowTutorial(bool showOnce = false)
        {
            // Unhooks the handler from the popup shown by the previous call, so only the most
            // recent popup's links reach OnHyperlinkClicked.
            if (openHyperlinks != null)
            {
                openHyperlinks.LinkClickedEvent -= OnHyperlinkClicked;
            }

            switch (navSwitcher.CurrentShowedScreen.MenuSection)
            {
                case MainMenuSections.MyClassroom:
                case MainMenuSections.ClassmateChallenge:
                    showTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_t_group");
                    break;
                case MainMenuSections.MyChallenges:
                    showTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_t_reading");
                    break;
                case MainMenuSections.Portfolio:
                    showTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_t_portfolio");
                    break;
                case MainMenuSections.MyAvatar:
                    showTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_t_avatar");
                    break;
                // ChallengeInfos and any unlisted section return before Execute. No popup is
                // shown, and the previous hyperlink stays unsubscribed.
                case MainMenuSections.ChallengeInfos:
                    return;
                default:
                    return;
            }

            openHyperlinks = showTutoCommand.Execute().OpenHyperlinks;
            openHyperlinks.LinkClickedEvent += OnHyperlinkClicked;
        }

        public bool IsAvailable()
        {
            // ClassmateChallenge has a tutorial text in ShowTutorial but is not listed here, so
            // IsAvailable returns false for it.
            switch (navSwitcher?.CurrentShowedScreen?.MenuSection)
            {
                case MainMenuSections.MyChallenges:
                case MainMenuSections.MyClassroom:
                case MainMenuSections.MyAvatar:
                case MainMenuSections.Portfolio:
                    return true;
            }
            return false;
        }

        private void OnHyperlinkClicked(object sender, string e)
        {
            // A click on any link ID other than the teacher-platform one is ignored.
            if (e != DEEPLINK_ID)
            {
                return;
            }

            // Clearing first means only this click's parameters are sent, for example classroomId
            // alone for MyClassroom, or classroomId and displayTemplate for MyChallenges.
            openTeacherPlatformCommand.Parameters.Clear();
            openTeacherPlatformCommand.Parameters.Add("classroomId", classroomManager.CurrentClassroom.ID.ToString());

            // Example: from MyChallenges the command gets "defis/creer" with classroomId and
            // displayTemplate=1. From MyAvatar, which has a tutorial text but no case here, the
            // relative URL is empty.
            switch (navSwitcher.CurrentShowedScreen.MenuSection)
            {
                case MainMenuSections.MyClassroom:
                case MainMenuSections.ClassmateChallenge:
                    openTeacherPlatformCommand.RelativeURL = "eleves/liste";
                    break;
                case MainMenuSections.MyChallenges:
                    openTeacherPlatformCommand.RelativeURL = "defis/creer";
                    openTeacherPlatformCommand.Parameters.Add("displayTemplate", "1");
                    break;
                case MainMenuSections.Portfolio:
                    openTeacherPlatformCommand.RelativeURL = "portfolio/liste";
                    break;
                default:
                    openTeacherPlatformCommand.RelativeURL = "";
                    break;
            }

            openTeacherPlatformCommand.Execute();
        }
    }
}
