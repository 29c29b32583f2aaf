/*
 * Shows a no-internet popup and keeps testing connectivity every three seconds until a test
 * reports a connection, then hides the popup and resolves the promise handed to callers. Calls
 * made while a popup is open share that promise, and clearing the state on success lets a later
 * call open a new popup.
 */
using RSG;
using UnityEngine;
using Utils.Timer;

namespace UI.UIElements.Popup
{
    public class NoInternetPopupController
    {
        /// <summary>
        /// Seconds waited before each connectivity test, including the first one.
        /// </summary>
        private const float TIME_BETWEEN_CHECKS = 3f;

        private readonly Remote.InternetTester.Factory internetTesterFactory;
        private readonly ITimer timer;
        private readonly NoInternetPopupView.Factory viewFactory;

        private Promise promise;
        private NoInternetPopupView view;

        public NoInternetPopupController(
            Remote.InternetTester.Factory internetTesterFactory,
            NoInternetPopupView.Factory viewFactory,
            ITimer timer)
        {
            this.internetTesterFactory = internetTesterFactory;
            this.timer = timer;
            this.viewFactory = viewFactory;
        }

        public IPromise ShowPopup()
        {
            // A popup is already polling, so the caller gets its pending promise and no second
            // view is created.
            if (view != null)
            {
                return promise;
            }
            if (promise != null)
            {
                return promise;
            }

            view = viewFactory.Create();
            promise = new Promise();

            CheckInternet();

            return promise;
        }

        private void CheckInternet()
        {
            // If the wait or the test rejects, the exception is logged and no further check is
            // scheduled.
            timer.WaitFor(TIME_BETWEEN_CHECKS)
                .Then(() =>
                {
                    var tester = internetTesterFactory.Create();

                    return tester.Execute();
                })
                .Done(isConnected =>
                {
                    if (isConnected)
                    {
                        view.HidePopup();
                        promise.Resolve();
                        // Clearing both fields lets the next ShowPopup create a fresh view and
                        // promise.
                        promise = null;
                        view = null;
                    }
                    else
                    {
                        // Each failure schedules another wait, so four failures followed by a
                        // success resolve the promise after five waits, about fifteen seconds.
                        CheckInternet();
                    }
                }, Debug.LogException);
        }
    }
}
