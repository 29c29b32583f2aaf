/*
 * Pauses a `PlayTimer` while a UI window stays enabled. `Execute` adds a new
 * `MonobehaviourDispatcher` to the window, subscribes to its `OnWindowDisable`, and pauses the
 * timer. When that event fires, `OnWindowClosed` unpauses the timer and unsubscribes. The factory
 * builds one command per window.
 */
using System;
using UI.Behaviors;
using UnityEngine;
using Utils.Monobehaviour;
using WorldEditing.Behavior;
using Zenject;

namespace Commands
{
    public class PausePlayTimerWhileWindowOpenCommand : ICommand
    {
        private readonly PlayTimer playTimer;
        private readonly BaseUIWindow window;
        private MonobehaviourDispatcher monoDispatcher;

        [Inject]
        public PausePlayTimerWhileWindowOpenCommand(
            BaseUIWindow window,
            PlayTimer playTimer
        )
        {
            this.window = window;
            this.playTimer = playTimer;
        }

        public void Execute()
        {
            // Only the latest dispatcher is kept in the field, and `OnWindowClosed` unsubscribes
            // from that one.
            monoDispatcher = window.gameObject.AddComponent<MonobehaviourDispatcher>();
            monoDispatcher.OnWindowDisable += OnWindowClosed;
            playTimer.Paused = true;
        }

        public void OnWindowClosed(object sender, EventArgs e)
        {
            playTimer.Paused = false;
            // Unsubscribing means a later disable of the same window does not unpause the timer
            // again. The dispatcher component stays on the window.
            monoDispatcher.OnWindowDisable -= OnWindowClosed;
        }

        public class Factory : PlaceholderFactory<BaseUIWindow, PausePlayTimerWhileWindowOpenCommand>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
