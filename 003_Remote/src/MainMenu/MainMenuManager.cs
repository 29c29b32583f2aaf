/*
 * Starts and runs the main menu. Initialize shows Home if nothing is on show yet, creates the
 * background, runs an optional deep link and wires the go-back button. The go-back button is
 * hidden or shown as the navigation switcher reports whether a previous screen exists, and a click
 * on it asks the switcher for the previous screen. A ShowChallengeInfoSignal stores its challenge
 * combo in the challenge provider and then switches to the ChallengeInfos section. The signal and
 * switcher subscriptions taken in the constructor are released in Dispose.
 */
using System;
using MainMenu.Commands;
using MainMenu.Elements;
using MainMenu.Visual;
using UI.Behaviors;
using UI.Screens;
using UnityEngine;
using Zenject;

namespace MainMenu
{
    public class MainMenuManager : IInitializable, IDisposable
    {
        private readonly Database.Rules.IChallengeProvider challengeProvider;
        private readonly string deepLink;
        private readonly MainMenuElementManager elementManager;
        private readonly MainMenuBackground.Factory mainMenuBackgroundFactory;
        private readonly MainMenuDeepLinkCommand mainMenuDeepLinkCommand;
        private readonly MainMenuGoBackBtn mainMenuMainMenuGoBackBtn;
        private readonly AsyncNavSwitcher<IMainMenuElement> navSwitcher;
        private readonly SignalBus signalBus;

        /// <summary>
        /// The deep link is optional; when no string is bound it stays null and Initialize skips
        /// it.
        /// </summary>
        [Inject]
        public MainMenuManager(AsyncNavSwitcher<IMainMenuElement> navSwitcher,
            MainMenuGoBackBtn mainMenuMainMenuGoBackBtn, SignalBus signalBus, MainMenuElementManager elementManager,
            Database.Rules.IChallengeProvider challengeProvider, MainMenuDeepLinkCommand mainMenuDeepLinkCommand,
            MainMenuBackground.Factory mainMenuBackgroundFactory, [InjectOptional] string deepLink)
        {
            this.mainMenuMainMenuGoBackBtn = mainMenuMainMenuGoBackBtn;
            this.signalBus = signalBus;
            this.elementManager = elementManager;
            this.navSwitcher = navSwitcher;
            this.challengeProvider = challengeProvider;
            this.deepLink = deepLink;
            this.mainMenuDeepLinkCommand = mainMenuDeepLinkCommand;
            this.mainMenuBackgroundFactory = mainMenuBackgroundFactory;
            signalBus.Subscribe<ShowChallengeInfoSignal>(ShowChallengeInfo);

            navSwitcher.AtFirstScreen += OnNoBackPossible;
            navSwitcher.CanGoBack += OnBackPossible;
        }

        /// <summary>
        /// Falls back to Home while no screen is shown.
        /// </summary>
        public MainMenuSections CurrentSection => navSwitcher.CurrentShowedScreen?.MenuSection ?? MainMenuSections.Home;

        public void Dispose()
        {
            signalBus.Unsubscribe<ShowChallengeInfoSignal>(ShowChallengeInfo);
            navSwitcher.AtFirstScreen -= OnNoBackPossible;
            navSwitcher.CanGoBack -= OnBackPossible;
        }

        public void Initialize()
        {
            // Home is set only when no screen is on show, so a screen already shown is kept.
            if (navSwitcher.CurrentShowedScreen == null)
            {
                elementManager.CurrentSection = MainMenuSections.Home;
            }

            mainMenuBackgroundFactory.Create();
            // The deep link runs after Home is shown, so it navigates on from Home; any exception
            // it throws is logged and Initialize carries on to wire the back button.
            if (!string.IsNullOrEmpty(deepLink))
            {
                try
                {
                    mainMenuDeepLinkCommand.DeepLink = deepLink;
                    mainMenuDeepLinkCommand.Execute();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            mainMenuMainMenuGoBackBtn.onClick.AddListener(OnBackClicked);
            // Frees assets no longer referenced once the menu is set up.
            Resources.UnloadUnusedAssets();
        }

        private void OnNoBackPossible(object sender, EventArgs e)
        {
            mainMenuMainMenuGoBackBtn.gameObject.SetActive(false);
        }

        private void OnBackPossible(object sender, EventArgs e)
        {
            mainMenuMainMenuGoBackBtn.gameObject.SetActive(true);
        }

        private void OnBackClicked()
        {
            navSwitcher.ShowPrevious();
        }

        private void ShowChallengeInfo(ShowChallengeInfoSignal obj)
        {
            // The combo is stored before the switch so the ChallengeInfos element can read it when
            // it is shown.
            challengeProvider.CurrentChallengeCombo = obj.ChallengeCombo;
            elementManager.CurrentSection = MainMenuSections.ChallengeInfos;
        }
    }
}
