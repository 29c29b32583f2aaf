/*
 * Tracks whether a demo session is running and reports its start and end to analytics, timing the
 * session with the injected stopwatch. StartDemo and StopDemo are guarded by the DemoMode flag, so
 * repeated calls to either one do nothing until the other has run. The start event carries the app
 * version, the build environment and a time string, and the end event carries the time string and
 * the stopwatch's elapsed value.
 */
using System;
using System.Collections.Generic;
using Analytics;
using Installers;
using Utils;
using Utils.Timer;
using Zenject;

namespace Demo
{
    public class DemoManager
    {
        private readonly IAnalyticsManager analyticsManager;
        private readonly Installers.Environment environment;
        private readonly IStopwatch stopwatch;

        public DemoManager(Installers.Environment environment, IAnalyticsManager analyticsManager, IStopwatch stopwatch, [InjectOptional(Id = "TestMode")] bool inTestMode, [InjectOptional(Id = "ForceDemoMode")] bool forceDemoMode)
        {
            this.environment = environment;
            this.analyticsManager = analyticsManager;
            this.stopwatch = stopwatch;
        }

        public bool DemoMode { get; private set; }

        public void StartDemo()
        {
            if (DemoMode)
            {
                return;
            }

            DemoMode = true;
            // The time string is DateTime.Now passed through TimeUtils.RoundUp with a one-hour
            // step and then formatted as a short time.
            analyticsManager.SendCustomEvent("OnDemoStart", new Dictionary<string, object>
            {
                {"Version", UnityEngine.Application.version},
                {"BuildEnvironment", environment},
                {"Time", TimeUtils.RoundUp(DateTime.Now, TimeSpan.FromHours(1)).ToShortTimeString()}
            });
            // The stopwatch starts only after the start event has been sent, so sending that event
            // is not counted in the play time.
            stopwatch.Start();
        }

        public void StopDemo()
        {
            if (!DemoMode)
            {
                return;
            }

            DemoMode = false;
            // PlayTime is read before the stopwatch is stopped, so it reflects the session up to
            // this call.
            analyticsManager.SendCustomEvent("OnDemoEnd", new Dictionary<string, object>
            {
                {"Time", TimeUtils.RoundUp(DateTime.Now, TimeSpan.FromHours(1)).ToShortTimeString()},
                {"PlayTime", stopwatch.Time}
            });
            stopwatch.Stop();
        }
    }
}
