/*
 * Runs queued trigger results each frame once the world title has finished. When results are
 * waiting and nothing is already running, Tick pauses the shared play state and runs the results
 * one after another in ascending ExecutionOrder. When the sequence resolves, it unpauses, moves
 * the camera back to the character and empties the queue. isDoingTrigger keeps later ticks from
 * starting a second run meanwhile.
 */
using System;
using System.Linq;
using Isometric.Cameras;
using PlayMode.WorldTitle;
using RSG;
using TriggerSystem.Results;
using Zenject;

namespace PlayMode
{

    public class PlayModeTriggerManager : ITickable, IDisposable
    {
        private readonly PlayModeCamera playModeCamera;
        private readonly PlayModeStateModel playModeState;
        private readonly PlayModeTitleManager playModeTitleManager;

        private bool isDoingTrigger;
        private bool titleFinished;

        [Inject]
        public PlayModeTriggerManager(PlayModeStateModel playModeState, PlayModeCamera playModeCamera, PlayModeTitleManager playModeTitleManager)
        {
            this.playModeState = playModeState;
            this.playModeCamera = playModeCamera;
            this.playModeTitleManager = playModeTitleManager;
            
            this.playModeTitleManager.TitleFinishedEvent += OnTitleFinished;
            // Nothing runs until TitleFinishedEvent arrives, so results queued during the title
            // wait.
            titleFinished = false;
        }

        /// <summary>
        /// This flag is separate from the state model's Paused, which Tick sets to true itself
        /// while running and so could not gate on.
        /// </summary>
        public bool Paused { get; set; }

        public void Dispose()
        {
            playModeTitleManager.TitleFinishedEvent -= OnTitleFinished;
        }

        public void Tick()
        {
            // Skips when the queue is empty, a run is in progress, the title is still showing, or
            // this manager is paused.
            if (playModeState.LineUpResults.Count <= 0 || isDoingTrigger || !titleFinished || Paused)
            {
                return;
            }

            isDoingTrigger = true;
            playModeState.Paused = true;

            // Ordering into a list first fixes the run order before the sequence starts.
            Promise.Sequence(playModeState.LineUpResults.OrderBy(result => result.ExecutionOrder).ToList().Select(trigger => trigger.PrepTrigger()))
                .Then(() =>
                {
                    isDoingTrigger = false;
                    playModeState.Paused = false;
                    playModeCamera.MoveToCharacter();
                    // The queue is cleared only after the whole sequence resolves, so it still
                    // holds the results while they run.
                    playModeState.LineUpResults.Clear();
                });

        }

        private void OnTitleFinished(object sender, EventArgs e)
        {
            titleFinished = true;
        }
    }
}
