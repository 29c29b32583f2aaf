/*
 * Builds the world-edit tutorial as one slide deck assembled from phase sections chosen by the
 * current challenge's rules. ShowTutorial passes each phase, its slide data, whether it applies
 * and the show-once flag to the base AddSlides, concatenates the results in a fixed order, adds
 * conclusion slides if any were collected and shows the deck. ShowTutorialAtStart runs it in
 * show-once mode only when the player's TutorialShownOnFirstRun flag is set and a challenge
 * provider exists.
 */
using System.Collections.Generic;
using Database.Rules;
using Installers;
using Tutorial;
using UI.Slides.Structs;
using Users.Interfaces;

namespace UI.Slides.Managers
{
    public class WETutorialManager : TutorialManager, IWETutorialManager
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly TutorialInstaller.WorldEditSettings settings;
        private readonly IPlayer player;

        public WETutorialManager(IUIManager uiManager, SlidesTutorialPopup.Factory slidesFactory, IPlayer player,
            TutorialInstaller.WorldEditSettings settings, IChallengeProvider challengeProvider) : base(
            uiManager, slidesFactory, player)
        {
            this.challengeProvider = challengeProvider;
            this.settings = settings;
            this.player = player;
        }

        public void ShowTutorialAtStart()
        {
            // ShowTutorial reads CurrentChallenge.Rules directly, so it is only reached with a
            // provider present.
            if (player.TutorialShownOnFirstRun && challengeProvider != null)
            {
                ShowTutorial(true);
            }
        }

        /// <summary>
        /// Example: subworlds and write-as-you-build on, Timed off, MinWordCount 0 and MaxWordCount
        /// 200 pass true for basic, subworld, write-as-you-build, combined and max word count,
        /// false for the others, and conclusion slides follow if anything was returned.
        /// </summary>
        public override void ShowTutorial(bool showOnce = false)
        {
            List<LocalizedTextImageSlide> allSlides = new List<LocalizedTextImageSlide>();
            // The basic section is always requested with true.
            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditBasic, settings.BasicWorldEditTutorialSlidesData,
                true, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditSubworlds, settings.SubworldsTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.SubWorldsAllowed, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditSubworldsLimited,
                settings.LimitedSubworldsTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.LimitedConstruction, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditWriteAsYouBuild,
                settings.WriteAsYouBuildTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditWriteAsYouBuildPlusSubworlds,
                settings.WriteAsYouBuildPlusSubworldsTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.SubWorldsAllowed &&
                challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditTimed, settings.TimedChallengeTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.Timed, showOnce));

            // A word-count limit counts only when above zero.
            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditMinWordCount, settings.MinWordCountTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.MinWordCount > 0, showOnce));

            allSlides.AddRange(AddSlides(TutorialPhase.WorldEditMaxWordCount, settings.MaxWordCountTutorialSlidesData,
                challengeProvider.CurrentChallenge.Rules.MaxWordCount > 0, showOnce));

            // Conclusion slides are added only when some section contributed.
            if (allSlides.Count > 0)
            {
                allSlides.AddRange(settings.WorldEditConclusionTutorialSlidesData);
            }

            // The whole deck goes out under the WorldEditBasic phase, whichever sections it holds.
            ShowTutorial(TutorialPhase.WorldEditBasic, allSlides);
        }

        public override bool IsAvailable()
        {
            return true;
        }
    }
}
