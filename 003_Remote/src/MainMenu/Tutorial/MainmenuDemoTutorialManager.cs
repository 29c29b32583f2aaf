/*
 * Shows slide tutorials in demo mode for any main-menu section. One is shown at initialization and
 * again each time the nav switcher reports a shown screen. MyChallenges gets the challenge-demo
 * slides, and every other section gets the default slides.
 */
using I2.Loc;
using static Installers.TutorialInstaller;
using MainMenu.Elements;
using MainMenu.Visual;
using Tutorial;
using UI;
using UI.Screens;
using UI.Slides;
using UI.Slides.Managers;
using UnityEngine;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Tutorial
{
    public class MainMenuDemoTutorialManager : TutorialManager, IInitializable
    {
        private readonly AsyncNavSwitcher<IMainMenuElement> navSwitcher;
        private readonly MainMenuTutorialDemoSettings settings;

        public MainMenuDemoTutorialManager(
            IUIManager uiManager,
            SlidesTutorialPopup.Factory slidesFactory,
            IPlayer player,
            MainMenuTutorialDemoSettings settings,
            AsyncNavSwitcher<IMainMenuElement> navSwitcher) : base(
            uiManager,
            slidesFactory,
            player)
        {
            this.settings = settings;
            this.navSwitcher = navSwitcher;
            navSwitcher.ScreenShown += OnScreenShown;
        }

        public void Initialize()
        {
            // Zenject calls this after injection. Passing true applies the show-once rule to the
            // first tutorial.
            ShowSectionTutorial(true);
        }

        private void OnScreenShown(object sender, IMainMenuElement e)
        {
            // Relies on ShowSectionTutorial's default, so navigation always passes showOnce as
            // true. ShowTutorial instead forwards its own default of false.
            ShowSectionTutorial();
        }

        public override void ShowTutorial(bool showOnce = false)
        {
            ShowSectionTutorial(showOnce);
        }

        /// <summary>
        /// Always true, because every section maps to one of the two demo slide sets.
        /// </summary>
        public override bool IsAvailable()
        {
            return true;
        }

        private void ShowSectionTutorial(bool showOnce = true)
        {
            if (navSwitcher.CurrentShowedScreen.MenuSection == MainMenuSections.MyChallenges)
                ShowTutorial(TutorialPhase.DemoMainMenuChallenges, settings.MyChallengeDemoSlides, true, showOnce);
            else ShowTutorial(TutorialPhase.DemoMainMenuDefault, settings.DefaultMenuSlides, true, showOnce);
        }
    }
}
