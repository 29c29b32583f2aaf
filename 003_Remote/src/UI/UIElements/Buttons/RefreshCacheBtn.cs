/*
 * A Unity Button that disables itself on click, runs the cache-refresh command and re-enables
 * itself after a timer. In demo mode the button is hidden as soon as its dependencies are
 * injected.
 */
using Commands;
using Commands.PromiseCommands;
using Demo;
using Users.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Timer;
using WorldEditing.Commands;
using Zenject;

namespace UI.UIElements.Buttons
{
    public class RefreshCacheBtn : Button
    {
        private IClassroomManager classroomManager;
        private EnableDisableButtonCommand enableBtnCommand;
        private RefreshCacheCommand refreshCacheCommand;
        private ITimer promiseTimerWrapper;

        [Inject]
        public void Construct(RefreshCacheCommand refreshCacheCommand,
            ITimer promiseTimerWrapper,
            EnableDisableButtonCommand.Factory enableBtnFactory, DemoManager demoManager)
        {
            this.refreshCacheCommand = refreshCacheCommand;
            this.promiseTimerWrapper = promiseTimerWrapper;
            // The command is bound to this button. Execute runs with IsEnabling false before the
            // refresh and true after the wait, so the button stays locked for that whole span.
            enableBtnCommand = enableBtnFactory.Create(this, false);

            if (demoManager.DemoMode)
            {
                gameObject.SetActive(false);
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // The base call keeps the standard Button click handling, including its onClick
            // listeners.
            base.OnPointerClick(eventData);

            enableBtnCommand.IsEnabling = false;
            enableBtnCommand.Execute();

            refreshCacheCommand.Execute();

            // Re-enabling waits a fixed 3.5 seconds rather than for the refresh itself to finish.
            promiseTimerWrapper.WaitFor(3.5f)
                .Then(() =>
                {
                    enableBtnCommand.IsEnabling = true;
                    enableBtnCommand.Execute();
                });
        }
    }
}
