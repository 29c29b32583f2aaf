/*
 * Controls one challenge block in a student's world list and is bound through its installer so
 * Zenject calls Initialize and Dispose. Initialize subscribes to the view's header, play and
 * explore clicks, and Dispose removes them and raises OnDisposed. Header clicks toggle the block
 * and announce a display change one fixed update later. Play and explore clicks send analytics
 * events where relevant and change scene with the challenge combo.
 */
using System;
using Analytics;
using PlayMode;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using SceneChange;
using UI.UIElements.Challenges;
using UnityEngine;
using Utils.Timer;
using Zenject;

namespace UI.UIElements.StudentWorldBlock
{
    public class StudentChallengeBlockController : IWorldBlock, IInitializable, IDisposable
    {
        private readonly IAnalyticsManager analyticsManager;
        private readonly ChallengeCombo challengeCombo;
        private readonly SceneChangeManager sceneChangeManager;
        private readonly ITimer timer;
        private readonly StudentChallengeBlockView view;

        public StudentChallengeBlockController(
            ChallengeCombo challengeCombo,
            StudentChallengeBlockView view,
            ITimer timer,
            SceneChangeManager sceneChangeManager,
            IAnalyticsManager analyticsManager)
        {
            this.view = view;
            this.timer = timer;
            this.challengeCombo = challengeCombo;
            this.sceneChangeManager = sceneChangeManager;
            this.analyticsManager = analyticsManager;
        }

        /// <summary>
        /// Creates a controller for the ChallengeCombo passed to Create.
        /// </summary>
        public class Factory : PlaceholderFactory<ChallengeCombo, StudentChallengeBlockController>
        {
        }

        #region Interface Implementations

        public void Dispose()
        {
            view.HeaderButtonClicked -= OnHeaderButtonClicked;
            view.PlayButtonClicked -= OnPlayButtonClicked;
            view.ExploreButtonClicked -= OnExploreButtonClicked;

            // Raised after the handlers are removed, so listeners see a controller that no longer
            // reacts to clicks.
            OnDisposed?.Invoke(this, EventArgs.Empty);
        }

        public void Initialize()
        {
            view.HeaderButtonClicked += OnHeaderButtonClicked;
            view.PlayButtonClicked += OnPlayButtonClicked;
            view.ExploreButtonClicked += OnExploreButtonClicked;
        }

        public event EventHandler OnDisplayUpdated;
        public event EventHandler OnDisposed;

        public Transform Transform => view.transform;

        #endregion

        #region View Handlers

        private void OnPlayButtonClicked(object sender, EventArgs e)
        {
            GoToChallenge();
        }

        private void OnExploreButtonClicked(object sender, EventArgs e)
        {
            analyticsManager.SendCustomEvent("ExploringOwnRevision");
            // Explore always opens play mode in the revision state, whatever AllowsWorldEditing
            // says.
            sceneChangeManager.ChangeScene(GameScene.PlayMode, challengeCombo, PlayModeState.Revision);
        }

        private void OnHeaderButtonClicked(object sender, EventArgs e)
        {
            view.IsBlockOpen = !view.IsBlockOpen;

            // The display-updated event waits for the next fixed update, so it is not raised in
            // the same call that changed IsBlockOpen.
            timer.WaitForFixedUpdate()
                .Then(() => OnDisplayUpdated?.Invoke(this, EventArgs.Empty));
        }

        #endregion

        private void GoToChallenge()
        {
            timer.WaitForFixedUpdate()
                .Then(() =>
                {
                    // For the user's own challenge this opens the world editor if editing is
                    // allowed and play mode otherwise; another student's challenge opens play mode
                    // after an analytics event.
                    if (challengeCombo.LoggedInUsersChallenge)
                    {
                        sceneChangeManager.ChangeScene(challengeCombo.AllowsWorldEditing ? GameScene.WorldEditor : GameScene.PlayMode, challengeCombo);
                    }
                    else
                    {
                        analyticsManager.SendCustomEvent("VisitingOtherStudentsWorld");
                        sceneChangeManager.ChangeScene(GameScene.PlayMode, challengeCombo);
                    }
                })
                .Catch(Debug.LogException);
        }
    }
}
