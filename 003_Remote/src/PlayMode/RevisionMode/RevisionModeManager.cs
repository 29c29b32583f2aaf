/*
 * Revision-mode version of the play-mode manager. The constructor forwards the shared dependencies
 * to the base class and keeps the revision comment command and the trigger manager. Initialize
 * pauses triggers, loads the world, shows the revision comments and then the title, and finally
 * unpauses triggers.
 */
using Analytics;
using Database.Rules;
using PlayMode.Commands;
using PlayMode.WorldTitle;
using UI.BlockUI;
using Users.Interfaces;
using Utils.Timer;
using Worlds.Interfaces;

namespace PlayMode.RevisionMode
{
    public class RevisionModeManager : PlayModeManager
    {
        private readonly ShowRevisionCommentCommand revisionCommentCommand;
        private readonly PlayModeTriggerManager triggerManager;

        public RevisionModeManager(IWorld world,
            IAnalyticsManager analyticsManager,
            IStopwatch stopwatch,
            IUser player,
            StillLoaderManager stillLoaderManager,
            IChallengeProvider challengeProvider,
            PlayModeTitleManager titleManager,
            ShowRevisionCommentCommand revisionCommentCommand,
            PlayModeTriggerManager triggerManager,
            int currentSubWorld = 0) : base(world,
            analyticsManager,
            stopwatch,
            player,
            stillLoaderManager,
            challengeProvider,
            titleManager,
            currentSubWorld)
        {
            this.revisionCommentCommand = revisionCommentCommand;
            this.triggerManager = triggerManager;
        }

        public override void Initialize()
        {
            // Triggers stay paused through loading, comments and title. Finally turns them back on
            // whether the chain succeeded or failed.
            triggerManager.Paused = true;
            // The steps run in order: each Then waits for the previous promise, and any rejection
            // skips to Finally and is logged by Catch.
            LoadWorld()
                .Then(revisionCommentCommand.Execute)
                .Then(TitleManager.Show)
                .Finally(() => triggerManager.Paused = false)
                .Catch(UnityEngine.Debug.LogException);
        }
    }
}
