/*
 * Decides which titles appear when play mode starts. Show picks the user to credit: the local
 * player in demo mode, otherwise the world's owner. It then creates the small title. A player
 * visiting their own world skips the full start title. Anyone else sees it with play paused, and
 * it is destroyed when it completes. TitleShown raises TitleFinishedEvent, which
 * PlayModeTriggerManager waits for. It shows the small title at once, or, when the subworld has an
 * intro passage, only after play is next unpaused.
 */
using Demo;
using UnityEngine;
using RSG;
using System;
using Users.Interfaces;
using Utils;
using Worlds.Interfaces;

namespace PlayMode.WorldTitle
{
    public class PlayModeTitleManager
    {
        private readonly IUser playerController;
        private readonly PlayModeSmallTitle.Factory smallTitleFactory;
        private readonly PlayModeStartTitle.Factory startTitleFactory;
        private readonly PlayModeStateModel stateModel;
        private readonly IUserManager userManager;
        private readonly IWorld world;
        private readonly DemoManager demoManager;

        private PlayModeSmallTitle smallTitle;

        public PlayModeTitleManager(IWorld world, IUser playerController, PlayModeStateModel stateModel,
            IUserManager userManager, PlayModeStartTitle.Factory startTitleFactory,
            PlayModeSmallTitle.Factory smallTitleFactory, DemoManager demoManager)
        {
            this.demoManager = demoManager;
            this.world = world;
            this.playerController = playerController;
            this.stateModel = stateModel;
            this.userManager = userManager;
            this.startTitleFactory = startTitleFactory;
            this.smallTitleFactory = smallTitleFactory;
        }

        public event EventHandler TitleFinishedEvent;

        public IPromise Show()
        {
            var user = demoManager.DemoMode ? playerController : userManager.GetUser(world.UserID);
            smallTitle = smallTitleFactory.Create(user.DisplayName, world.Name);
            // Own world: no start title and no pause, so the finish event is raised right away.
            if (world.UserID == playerController.ID)
            {
                TitleShown();
                return PromiseUtil.Resolve();
            }

            var startTitle = startTitleFactory.Create(user.DisplayName, world.Name, user.Metadata);
            // Play stays paused while the start title shows.
            stateModel.Paused = true;

            return startTitle.Show().Then(() =>
                {
                    TitleShown();
                    UnityEngine.Object.Destroy(startTitle.gameObject);
                })
                .Finally(() =>
                {
                    // With intro text the pause is kept; OnPausedChange then shows the small title
                    // once Paused becomes false.
                    if (!world.ActiveSubWorld.IntroPassage.HasText)
                    {
                        stateModel.Paused = false;
                    }
                }).Catch(Debug.LogException);
        }

        private void TitleShown()
        {
            if (world.ActiveSubWorld.IntroPassage.HasText)
            {
                stateModel.PausedChangedEvent += OnPausedChange;
            }
            else
            {
                smallTitle.Show();
            }

            // Raised in both branches, even while the small title is still waiting.
            TitleFinishedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void OnPausedChange(object sender, bool e)
        {
            // Only a change to unpaused counts; pausing again is ignored.
            if (e)
            {
                return;
            }

            // One-shot: detached before showing, so later unpauses do nothing.
            stateModel.PausedChangedEvent -= OnPausedChange;
            smallTitle.Show();
        }

    }
}
