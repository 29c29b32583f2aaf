/*
 * Registers a factory that builds a slides tutorial popup from one prefab and takes the list of
 * slides to show as its argument. It also declares serializable groups of slide lists, one per
 * context in which a tutorial appears. Only BasicSettings is injected here, and it must be
 * resolvable from the parent container before InstallBindings runs.
 */
using System.Collections.Generic;
using UI.Slides;
using UI.Slides.Structs;
using UnityEngine;
using Zenject;

namespace Installers
{
    public class TutorialInstaller : MonoInstaller
    {
        [Inject]
        private BasicSettings basicSettings;

        public override void InstallBindings()
        {
            // Each Create call instantiates SlidesTutoPrefab and hands the given slide list to the
            // popup component, so one prefab can serve every tutorial.
            Container.BindFactory<List<LocalizedTextImageSlide>, SlidesTutorialPopup, SlidesTutorialPopup.Factory>()
                .FromComponentInNewPrefab(basicSettings.SlidesTutoPrefab);
        }
        
         [System.Serializable]
        public class BasicSettings
        {
            public GameObject SlidesTutoPrefab;
        }

        /// <summary>
        /// Each list has the same type the popup factory takes, so any one of them can be passed as
        /// a full slide deck.
        /// </summary>
        [System.Serializable]
        public class MainMenuSettings
        {
            public List<LocalizedTextImageSlide> MyClassroomTutorialSlideData;
            public List<LocalizedTextImageSlide> MyChallengesTutorialSlidesData;
        }

        [System.Serializable]
        public class MainMenuTutorialDemoSettings
        {
            public List<LocalizedTextImageSlide> DefaultMenuSlides; 
            public List<LocalizedTextImageSlide> MyChallengeDemoSlides;
        }

        /// <summary>
        /// Slide decks for world editing. Each field is a separate list that Unity can edit in the
        /// inspector.
        /// </summary>
        [System.Serializable]
        public class WorldEditSettings
        {
            public List<LocalizedTextImageSlide> BasicWorldEditTutorialSlidesData;
            public List<LocalizedTextImageSlide> SubworldsTutorialSlidesData;
            public List<LocalizedTextImageSlide> LimitedSubworldsTutorialSlidesData;
            public List<LocalizedTextImageSlide> WriteAsYouBuildTutorialSlidesData;
            public List<LocalizedTextImageSlide> WriteAsYouBuildPlusSubworldsTutorialSlidesData;
            public List<LocalizedTextImageSlide> TimedChallengeTutorialSlidesData;
            public List<LocalizedTextImageSlide> MinWordCountTutorialSlidesData;
            public List<LocalizedTextImageSlide> MaxWordCountTutorialSlidesData;
            public List<LocalizedTextImageSlide> WorldEditConclusionTutorialSlidesData;
            
        }
        
        [System.Serializable]
        public class WEDemoTutorialSettings
        {
            public List<LocalizedTextImageSlide> StartWeSlides;
        }
    }
}
