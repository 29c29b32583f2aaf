/*
 * Runs a world-edit session from start to end. The constructor subscribes to the state model's
 * stop-drag event and starts a stopwatch. Initialize refreshes the current user challenge, loads
 * the world and starts the challenge while the UI is blocked. Dispose sends the elapsed time as an
 * analytics event. The load steps are chained RSG promises, so each begins after the one before
 * resolves, and a rejection goes to the single failure handler in Done.
 */
using Analytics;
using Database.Rules;
using Events;
using Remote;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using System;
using System.Collections.Generic;
using System.IO;
using UI;
using UI.BlockUI;
using UnityEngine;
using Utils.Timer;
using WorldEditing.Models;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Managers
{
    public class WorldEditingManager : IInitializable, IDisposable
    {
        private readonly IAnalyticsManager analyticsManager;
        private readonly IChallengeProvider challengeProvider;
        private readonly StartChallengeCommand startChallengeCommand;
        private readonly WEStateModel stateModel;
        private readonly IStopwatch stopwatch;
        private readonly IWebExceptionHandler webExceptionHandler;
        private readonly IWorld world;
        private readonly IWorldModel worldModel;
        private readonly StillLoaderManager stillLoaderManager;

        private ChallengeCombo currentChallengeCombo;

        [Inject]
        public WorldEditingManager(WEStateModel stateModel, IWorld world, IWorldModel worldModel, IStopwatch stopwatch, IAnalyticsManager analyticsManager,
            IWebExceptionHandler webExceptionHandler, StillLoaderManager stillLoaderManager, StartChallengeCommand startChallengeCommand, IChallengeProvider challengeProvider)
        {
            this.stateModel = stateModel;
            this.webExceptionHandler = webExceptionHandler;
            this.stopwatch = stopwatch;
            this.analyticsManager = analyticsManager;
            this.worldModel = worldModel;
            this.world = world;
            this.startChallengeCommand = startChallengeCommand;
            this.challengeProvider = challengeProvider;
            this.stillLoaderManager = stillLoaderManager;

            // A stop-drag attempt from the state model becomes PlacedByUser on the selected
            // object, if there is one.
            this.stateModel.AttemptStopDraggingEvent += OnAttemptStopDragging;

            // Timing starts at construction, not at Initialize, so the reported time runs from
            // construction to Dispose.
            this.stopwatch.Start();
        }

        public void Dispose()
        {
            // Stop returns the elapsed time, which is sent under the key TimeSpentInWorldEditMode.
            float timeSpent = stopwatch.Stop();
            analyticsManager.SendCustomEvent("ExitWorldEditMode", new Dictionary<string, object>
            {
                { "TimeSpentInWorldEditMode", timeSpent }
            });
        }

        public void Initialize()
        {
            try
            {
                // Without a current user challenge, nothing is loaded, the UI is not blocked and
                // WorldCreatedEvent is not raised.
                if (challengeProvider.CurrentUserChallenge == null)
                {
                    return;
                }

                // The UI stays blocked until the world has loaded. The failure handler also
                // unblocks it, so a failed load does not leave it blocked.
                stillLoaderManager.BlockUi(false);

                challengeProvider.UpdateChallenge()
                    .Then(challengeProvider.UpdateUserChallenge)
                    .Catch(ex =>
                    {
                        // In the editor, a 404 from the challenge update is swallowed and the
                        // chain goes on to load the world. Any other error, and any error outside
                        // the editor, is rethrown to the final handler.
                        if (Application.isEditor)
                        {
                            if (ex is WebRequestException webRequestException && (int)webRequestException.StatusCode == 404)
                            {
                                return;
                            }
                        }
                        throw ex;
                    })
                    .Then(() => worldModel.ID == 0 ? world.Load(challengeProvider.CurrentUserChallenge.WorldID) : world.Load())
                    .Then(() => stillLoaderManager.UnblockUi(false))
                    .Then(() => startChallengeCommand.Execute())
                    .Done(() => WorldCreatedEvent?.Invoke(this, EventArgs.Empty), ex => {
                    stillLoaderManager.UnblockUi(false);
                    Debug.LogException(ex);
                    if (ex is WebRequestException exception)
                    {
                        webExceptionHandler.DisplayWebRequestException(exception, WebExceptionButtons.Close);
                    }
                });
            }
            catch (FileNotFoundException e)
            {
                Debug.LogException(e);
                stillLoaderManager.UnblockUi(false);
            }
        }

        public event EventHandler WorldCreatedEvent;

        private void OnAttemptStopDragging(object sender, EventArgs e)
        {
            if (stateModel.SelectedObject != null)
            {
                stateModel.SelectedObject.PlacedByUser();
            }
        }
    }
}
