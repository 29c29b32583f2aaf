/*
 * Loads the world when play mode starts and then shows the world title. A stopwatch starts in the
 * constructor, and Dispose sends the elapsed time as an "ExitPlayMode" analytics event, so the
 * measured span runs from injection to disposal. LoadWorld blocks the UI, loads the world,
 * optionally switches to an injected subworld, and unblocks the UI whether the load succeeds or
 * fails. Errors are logged rather than passed on. A FileNotFoundException thrown before any
 * promise exists is caught separately and turned into a resolved promise.
 */
using System;
using System.Collections.Generic;
using Analytics;
using Database;
using Database.Rules;
using JetBrains.Annotations;
using PlayMode.WorldTitle;
using RSG;
using UI.BlockUI;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Utils.Timer;
using Worlds;
using Worlds.Interfaces;
using Zenject;

namespace PlayMode
{
    public class PlayModeManager : IDisposable, IInitializable, IPlayModeManager
    {
        protected readonly PlayModeTitleManager TitleManager;

        private readonly Database.Rules.IChallengeProvider challengeProvider;
        private readonly IWorld world;
        private readonly IAnalyticsManager analyticsManager;
        private readonly IStopwatch stopwatch;
        /// <summary>
        /// Subworld to open after loading; the injected default of 0 means keep whichever subworld
        /// the load activated.
        /// </summary>
        private readonly int currentSubWorld;
        private readonly IUser player;
        private readonly StillLoaderManager stillLoaderManager;

        [Inject]
        public PlayModeManager(IWorld world, IAnalyticsManager analyticsManager, IStopwatch stopwatch, IUser player,
            StillLoaderManager stillLoaderManager, IChallengeProvider challengeProvider,
            PlayModeTitleManager titleManager, [InjectOptional] int currentSubWorld = 0)
        {
            this.world = world;
            this.analyticsManager = analyticsManager;
            this.stopwatch = stopwatch;
            this.stillLoaderManager = stillLoaderManager;
            this.challengeProvider = challengeProvider;
            this.currentSubWorld = currentSubWorld;
            this.player = player;
            TitleManager = titleManager;

            this.stopwatch.Start();
        }

        public void Dispose()
        {
            // Stop returns the elapsed time, which becomes the single value of the exit event.
            var timeSpent = stopwatch.Stop();

            analyticsManager.SendCustomEvent("ExitPlayMode", new Dictionary<string, object>
            {
                {"TimeSpentInWorldEditMode", timeSpent}
            });
        }

        public virtual void Initialize()
        {
            LoadWorld()
                .Then(() => TitleManager.Show())
                .Catch(Debug.LogException);
        }

        public IPromise LoadWorld()
        {
            try
            {
                stillLoaderManager.BlockUi(false);
                // A world ID of 0 makes the load use the world ID of the player's current
                // challenge instead of the world's own.
                return (world.ID == 0 ? world.Load(challengeProvider.CurrentUserChallenge.WorldID) : world.Load())
                .Then(() => currentSubWorld > 0 && currentSubWorld != world.ActiveSubWorld.ID
                    ? world.SwitchSubWorld(currentSubWorld)
                    : PromiseUtil.Resolve())
                .Catch(Debug.LogException)
                .Finally(() => stillLoaderManager.UnblockUi());
            }
            catch (System.IO.FileNotFoundException e)
            {
                // This covers a synchronous throw from Load; unblocking here keeps the UI usable,
                // and the resolved promise lets Initialize continue to the title.
                Debug.LogException(e);
                stillLoaderManager.UnblockUi();
                return PromiseUtil.Resolve();
            }
        }
        
        /// <summary>
        /// True when the signed-in user owns the loaded world.
        /// </summary>
        public bool IsPlayersWorld => player.ID == world.UserID;

    }
}
