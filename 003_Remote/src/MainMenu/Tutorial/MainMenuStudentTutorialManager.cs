/*
 * Chooses and shows main-menu tutorials for a student. When the player has TutorialShownOnFirstRun
 * set, it subscribes to the show events of the worlds-and-challenges and classroom controllers, so
 * their slide tutorials appear as those screens open, with both trailing flags passed as true. On
 * demand, ShowTutorial checks the screen the nav switcher currently shows. Classroom and
 * challenges get slide tutorials from the settings, while portfolio and avatar get a localized
 * text in a simple tutorial popup. IsAvailable reports exactly these four sections as having a
 * tutorial.
 */
using I2.Loc;
using static Installers.TutorialInstaller;
using MainMenu.Elements;
using MainMenu.Elements.MyClassroom;
using MainMenu.Elements.WorldsAndChallenges;
using MainMenu.Tutorial.SimpleTutorial;
using MainMenu.Visual;
using System;
using Tutorial;
using UI;
using UI.Screens;
using UI.Slides;
using UI.Slides.Managers;
using Users.Interfaces;

namespace MainMenu.Tutorial
{
    public class MainMenuStudentTutorialManager : TutorialManager
    {
        private readonly AsyncNavSwitcher<IMainMenuElement> navSwitcher;
        private readonly MainMenuSettings settings;
        private readonly ShowSimpleTutorialCommand showSimpleTutoCommand;

        public MainMenuStudentTutorialManager(
            IUIManager uiManager,
            SlidesTutorialPopup.Factory slidesFactory,
            IPlayer player,
            MainMenuSettings settings,
            WorldsAndChallengesController worldsAndChallengesController,
            MyClassroomController myClassroomController,
            AsyncNavSwitcher<IMainMenuElement> navSwitcher,
            ShowSimpleTutorialCommand showSimpleTutoCommand) : base(uiManager, slidesFactory, player)
        {
            this.navSwitcher = navSwitcher;
            this.settings = settings;
            this.showSimpleTutoCommand = showSimpleTutoCommand;

            // Either controller may be null, and then its tutorial is not hooked. Nothing is
            // hooked at all unless TutorialShownOnFirstRun is true.
            if (player.TutorialShownOnFirstRun && worldsAndChallengesController != null)
                worldsAndChallengesController.ShowEvent += OnMyChallengesShown;
            if (player.TutorialShownOnFirstRun && myClassroomController != null)
                myClassroomController.ShowEvent += OnMyClassroomShown;
        }

        private void OnMyChallengesShown(object sender, EventArgs e)
        {
            ShowTutorial(TutorialPhase.WorldsAndChallenges, settings.MyChallengesTutorialSlidesData, true, true);
        }

        private void OnMyClassroomShown(object sender, EventArgs e)
        {
            ShowTutorial(TutorialPhase.MyClassroom, settings.MyClassroomTutorialSlideData, true, true);
        }

        public override void ShowTutorial(bool showOnce = false)
        {
            // Sections other than these four fall through and nothing is shown. showOnce is
            // forwarded only to the slide tutorials, not to the simple popups.
            switch (navSwitcher.CurrentShowedScreen.MenuSection)
            {
                case MainMenuSections.MyClassroom:
                    ShowTutorial(TutorialPhase.MyClassroom, settings.MyClassroomTutorialSlideData, true, showOnce);
                    break;
                case MainMenuSections.MyChallenges:
                    ShowTutorial(
                        TutorialPhase.WorldsAndChallenges,
                        settings.MyChallengesTutorialSlidesData,
                        true,
                        showOnce);
                    break;
                case MainMenuSections.Portfolio:
                    // The text has to be set before Execute, because the command builds its popup
                    // from TutorialText at that moment.
                    showSimpleTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_s_portfolio");
                    showSimpleTutoCommand.Execute();
                    break;
                case MainMenuSections.MyAvatar:
                    showSimpleTutoCommand.TutorialText = LocalizationManager.GetTranslation("simpletutorial_s_avatar");
                    showSimpleTutoCommand.Execute();
                    break;
            }

        }

        public override bool IsAvailable()
        {
            // Null-conditional access turns a missing switcher or screen into null, which matches
            // no case and returns false.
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
    }
}
