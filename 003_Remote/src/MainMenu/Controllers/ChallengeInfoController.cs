/*
 * Main-menu element that shows the provider's current challenge in a view built on demand. The
 * first Show creates the view through InitView. Later Show and Hide calls toggle that same view. A
 * challenge-changed subscription keeps the view's challenge in step with the provider.
 */
using System;
using Database.Rules;
using MainMenu.Elements;
using MainMenu.Views;
using UI.Navigation;
using UnityEngine;
using Zenject;

namespace MainMenu.Controllers
{
    public class ChallengeInfoController<TView> : BaseScreenController, IMainMenuElement, IAsyncNavElement
        where TView : IChallengeInfoView
    {
        public const string CHALLENGE_INFO_LINK = "ChallengeInfo";
        private readonly IChallengeProvider challengeProvider;

        //Commands
        private readonly ChallengeInfoView.Factory<TView> viewFactory;
        private TView view;

        [Inject]
        public ChallengeInfoController(ChallengeInfoView.Factory<TView> viewFactory, IChallengeProvider challengeProvider)
        {
            this.viewFactory = viewFactory;
            this.challengeProvider = challengeProvider;
        }

        public void Hide()
        {
            // Before the first Show there is no view, so Hide does nothing and raises no event.
            if (view == null)
            {
                return;
            }

            view.Hide();
            Hidden();
        }

        public void Show()
        {
            // The first Show builds the view instead of toggling it. InitView raises Shown itself,
            // so the event fires once on either branch.
            if (view == null)
            {
                InitView();
            }
            else
            {
                view.Show();
                Shown();
            }
        }

        public void InitView()
        {
            // The subscription is added on each InitView call.
            challengeProvider.ChallengeChangedEvent += OnChallengeChanged;

            view = viewFactory.Create();
            view.Challenge = challengeProvider.CurrentChallenge;
            Shown();
        }

        public bool IsViewActive()
        {
            // False both before the view exists and while its GameObject is deactivated;
            // ClearNavCacheCommand uses this to decide whether to rebuild.
            return view != null && view.GameObject.activeSelf;
        }

        #region IMainMenuElement

        public MainMenuSections MenuSection
        {
            get { return MainMenuSections.ChallengeInfos; }
        }

        public string DeepLinkTag
        {
            get { return CHALLENGE_INFO_LINK; }
        }

        /// <summary>
        /// Always throws, so a deep link with a second segment for this screen is turned into
        /// ArgumentException by MainMenuDeepLinkCommand; the bare tag still navigates here.
        /// </summary>
        public void ProcessDeepLink(string link)
        {
            throw new NotImplementedException();
        }

        public override void ClearCache()
        {
        }

        #endregion

        public void Kill()
        {
            UnityEngine.Object.Destroy(view.GameObject);
        }

        /// <summary>
        /// Assigns only when the provider's challenge differs from the one the view holds, so
        /// unchanged notifications do not reset the view.
        /// </summary>
        void OnChallengeChanged(object sender, EventArgs e)
        {
            if (view.Challenge != challengeProvider.CurrentChallenge)
            {
                view.Challenge = challengeProvider.CurrentChallenge;
            }
        }
    }
}
