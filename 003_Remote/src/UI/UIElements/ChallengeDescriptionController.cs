/*
 * Builds a challenge info view on demand, fills it with the provider's current challenge and shows
 * its window through the UI manager. Hide closes the window stored by the most recent Show.
 */
using Database.Rules;
using MainMenu.Views;
using Remote.WebServices.Responses.MixedEntities;
using UI.Behaviors;
using UnityEngine;
using Zenject;

namespace UI.UIElements
{
    public class ChallengeDescriptionController
    {
        private readonly IUIManager uiManager;
        private readonly ChallengeInfoView.Factory<ChallengeInfoView> viewFactory;
        /// <summary>
        /// Set only by Show, so Hide has no window to close before the first Show.
        /// </summary>
        public BaseUIWindow Window;
        private ChallengeInfoView view;
        private IChallengeProvider challengeProvider;

        [Inject]
        public ChallengeDescriptionController(ChallengeInfoView.Factory<ChallengeInfoView> viewFactory,
            IUIManager uiManager,IChallengeProvider challengeProvider)
        {
            this.viewFactory = viewFactory;
            this.uiManager = uiManager;
            this.challengeProvider = challengeProvider;
        }

        public ChallengeCombo Challenge { get; set; }

        public void Hide()
        {
            uiManager.HideWindow(Window);
        }

        public void Show()
        {
            view = viewFactory.Create();
            // The view is filled from the provider's current challenge, not from the Challenge
            // property.
            view.Challenge = challengeProvider.CurrentChallenge;
            Window = view.gameObject.GetComponent<BaseUIWindow>();
            uiManager.ShowWindow(Window);
        }
    }
}
