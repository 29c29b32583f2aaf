/*
 * World-edit tutorial for the demo: a single fixed slide set from settings, shown under the
 * DemoWorldEdit phase. Both the manual ShowTutorial and ShowTutorialAtStart go through
 * ShowSectionTutorial, the start path always in show-once mode.
 */
using Installers;
using Tutorial;
using Users.Interfaces;

namespace UI.Slides.Managers
{
    public class WeDemoTutorialManager : TutorialManager, IWETutorialManager
    {
        private readonly TutorialInstaller.WEDemoTutorialSettings settings;

        public WeDemoTutorialManager(IUIManager uiManager, SlidesTutorialPopup.Factory slidesFactory, IPlayer player,
            TutorialInstaller.WEDemoTutorialSettings settings) : 
            base(uiManager, slidesFactory, player)
        {
            this.settings = settings;
        }

        public override void ShowTutorial(bool showOnce = false)
        {
            ShowSectionTutorial(showOnce);
        }

        public override bool IsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Unlike the world-edit manager, it checks no player flag before showing.
        /// </summary>
        public void ShowTutorialAtStart()
        {
            ShowSectionTutorial(true);
        }

        private void ShowSectionTutorial(bool showOnce)
        {
            ShowTutorial(Tutorial.TutorialPhase.DemoWorldEdit, settings.StartWeSlides, showOnce: showOnce);
        }
    }
}
