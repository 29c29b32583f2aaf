/*
 * Background canvas for the main menu that changes its look per section. At injection it points
 * the canvas at the main camera, instantiates a prefab chosen by the current scheduled event as
 * the stars layer, and listens for screens shown by the navigation switcher. Home shows the stars
 * and hides the image; the avatar, classroom, classmate challenge, challenges and portfolio
 * sections hide the stars and show a sprite from the installer settings; ChallengeInfos leaves
 * whatever is showing. Instances come from Factory, and OnDestroy drops the switcher subscription.
 */
using Installers;
using ScheduledEvent;
using UI.Screens;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Visual
{
    public class MainMenuBackground : MonoBehaviour
    {
        [SerializeField] private Image background;

        private AsyncNavSwitcher<MainMenu.Elements.IMainMenuElement> navSwitcher;
        private ScheduledEventManager scheduledEventManager;
        private MainMenuInstaller.Settings settings;
        private GameObject stars;

        /// <summary>
        /// Runs at injection; the GameObject must carry a Canvas component.
        /// </summary>
        [Inject]
        private void Construct(MainMenuInstaller.Settings settings, ScheduledEventManager scheduledEventManager,
            Camera mainCamera, DiContainer diContainer, AsyncNavSwitcher<MainMenu.Elements.IMainMenuElement> navSwitcher)
        {
            this.settings = settings;
            this.scheduledEventManager = scheduledEventManager;
            this.navSwitcher = navSwitcher;
            navSwitcher.ScreenShown += OnScreenShown;
            GetComponent<Canvas>().worldCamera = mainCamera;
            // Instantiated through the container so the prefab's components get their injections,
            // and parented under this object.
            stars = diContainer.InstantiatePrefab(GetBackgroundForEvent(), transform);
        }

        private void OnScreenShown(object sender, MainMenu.Elements.IMainMenuElement e)
        {
            switch (e.MenuSection)
            {
                case MainMenuSections.MyAvatar:
                    ShowBackground(settings.MyAvatarBackground);
                    break;
                case MainMenuSections.MyClassroom:
                case MainMenuSections.ClassmateChallenge:
                    ShowBackground(settings.MyClassroomBackground);
                    break;
                case MainMenuSections.MyChallenges:
                    ShowBackground(settings.MyChallengesBackground);
                    break;
                case MainMenuSections.Portfolio:
                    ShowBackground(settings.MyPortfolioBackground);
                    break;
                case MainMenuSections.Home:
                    stars.SetActive(true);
                    background.gameObject.SetActive(false);
                    break;
                // ChallengeInfos, and any section not listed, keeps whichever background the
                // previous section set.
                case MainMenuSections.ChallengeInfos:
                    break;
            }
        }

        private void ShowBackground(Sprite bg)
        {
            stars.SetActive(false);
            background.gameObject.SetActive(true);
            background.sprite = bg;
        }

        /// <summary>
        /// The stars prefab is chosen once, at construction; a later event change does not swap it.
        /// Unknown events use the default.
        /// </summary>
        private GameObject GetBackgroundForEvent()
        {
            switch (scheduledEventManager.CurrentEvent)
            {
                case ScheduledEvent.ScheduledEvent.Christmas:
                    return settings.ChristmasMainMenuBackground;
                case ScheduledEvent.ScheduledEvent.Easter:
                    return settings.EasterMainMenuBackground;
                case ScheduledEvent.ScheduledEvent.Halloween:
                    return settings.HalloweenMainMenuBackground;
                case ScheduledEvent.ScheduledEvent.Summer:
                    return settings.SummerMainMenuBackground;
                case ScheduledEvent.ScheduledEvent.None:
                    return settings.DefaultMainMenuBackground;
                default:
                    return settings.DefaultMainMenuBackground;
            }
        }

        public void OnDestroy()
        {
            navSwitcher.ScreenShown -= OnScreenShown;
        }

        /// <summary>
        /// Zenject placeholder factory; MainMenuManager calls Create from Initialize.
        /// </summary>
        public class Factory : PlaceholderFactory<MainMenuBackground>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
