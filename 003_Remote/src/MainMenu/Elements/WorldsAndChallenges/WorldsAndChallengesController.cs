/*
 * Drives the student's challenge list screen. When no view exists, Show fetches challenges through
 * the manager, builds the logged-in student's combo list without invisible challenges, sorts it by
 * user-challenge state and creates the view from the sorted copy. Shown follows once that chain
 * completes. Later Shows reactivate the view, and Hide deactivates it and calls Hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using MainMenu.Commands;
using MainMenu.Controllers;
using RSG;
using Remote.WebServices.Responses.MixedEntities;
using UI.Navigation;
using UnityEngine;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.WorldsAndChallenges
{
    public class WorldsAndChallengesController : BaseScreenController, IMainMenuElement, IAsyncNavElement
    {
        public const string WORLDS_AND_CHALLENGES_LINK = "WorldsAndChallenges";
        private readonly IChallengeManager challengeManager;
        private readonly ClearNavCacheCommand clearCacheCommand;

        private readonly IStudent loggedInStudent;
        private readonly WorldsAndChallengesView.Factory viewFactory;
        /// <summary>
        /// Holds the filtered combo list from the last fetch, in the manager's order before
        /// sorting.
        /// </summary>
        private List<ChallengeCombo> challengeCombos;

        private WorldsAndChallengesView view;

        [Inject]
        public WorldsAndChallengesController(IStudent loggedInStudent, WorldsAndChallengesView.Factory viewFactory,
            IChallengeManager challengeManager, ClearNavCacheCommand clearCacheCommand)
        {
            this.viewFactory = viewFactory;
            this.clearCacheCommand = clearCacheCommand;
            this.challengeManager = challengeManager;
            this.loggedInStudent = loggedInStudent;
        }

        public void Hide()
        {
            // A Hide before any view exists returns early without calling Hidden.
            if (view == null)
            {
                return;
            }

            view.gameObject.SetActive(false);
            Hidden();
        }

        public void Show()
        {
            if (view == null)
            {
                InitView();
            }
            else
            {
                view.gameObject.SetActive(true);
                Shown();
            }
        }

        public void InitView()
        {
            // Any existing view is destroyed before rebuilding. From Show the view is already
            // null, so this matters only when InitView is called directly.
            ClearView();
            UpdateChallengeCombos()
                .Then(() => Shown());
        }

        public override void ClearCache()
        {
            clearCacheCommand.Setup(this, view);
            clearCacheCommand.Execute();
        }

        public MainMenuSections MenuSection => MainMenuSections.MyChallenges;

        public string DeepLinkTag => WORLDS_AND_CHALLENGES_LINK;

        public void ProcessDeepLink(string link)
        {
        }

        public bool IsViewActive()
        {
            return view != null && view.gameObject.activeSelf;
        }

        private IPromise UpdateChallengeCombos()
        {
            return challengeManager.GetChallenges()
                .Then(challengeList =>
                {
                    // The as cast yields null if the manager returns some other IList type. The ?.
                    // operators then carry that null through to the view factory.
                    challengeCombos = challengeManager.GetComboList(loggedInStudent) as List<ChallengeCombo>;
                    challengeCombos?.RemoveAll(x => !x.Challenge.IsVisible);
                    // OrderBy is stable, so combos with equal states keep the manager's order.
                    // Enum order decides the sequence. ToList gives the view its own list.
                    IList<ChallengeCombo> copyChallengeCombos = challengeCombos?.OrderBy(combo => combo.UserChallenge.UserChallengeState).ToList();
                    view = viewFactory.Create(copyChallengeCombos);
                })
                .Catch(Debug.LogException);
        }

        private void ClearView()
        {
            if (view == null)
            {
                return;
            }
            
            // Object here is UnityEngine.Object. Resetting view to null makes the next Show
            // rebuild the screen.
            Object.Destroy(view.gameObject);
            view = null;
        }
    }
}
