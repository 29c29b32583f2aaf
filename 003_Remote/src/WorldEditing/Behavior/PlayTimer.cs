/*
 * Counts play time for a timed challenge and raises events when the remaining time crosses 15, 10
 * and 5 minutes and when it runs out. Initialize reads the limit in minutes from the current
 * challenge's rules and resumes from the user's saved time passed. Zenject then calls Tick every
 * frame, and Tick adds the frame time unless the timer is paused. Untimed rules or a negative
 * limit leave the limit infinite, so Tick does nothing.
 */
using System;
using Database.Rules;
using UnityEngine;
using Zenject;

namespace WorldEditing.Behavior
{
    public class PlayTimer : IInitializable, ITickable
    {
        private readonly IChallengeProvider challengeProvider;
        private float timeLimit = float.PositiveInfinity;

        public PlayTimer(IChallengeProvider challengeProvider)
        {
            this.challengeProvider = challengeProvider;
        }

        public event Action FifteenMinRemaining;
        public event Action TenMinRemaining;
        public event Action FiveMinRemaining;
        public event Action OutOfTime;

        public bool Paused { get; set; }
        public float TimePassed { get; private set; }
        public float TimeRemaining => timeLimit - TimePassed;

        public void Initialize()
        {
            var rules = challengeProvider.CurrentChallenge.Rules;
            if (!rules.Timed || rules.TimeLimit < 0) return;
            // Minutes become seconds: a limit of 20 gives 1200.
            timeLimit = rules.TimeLimit * 60;
            TimePassed = challengeProvider.CurrentUserChallenge.Data.TimePassed;
        }

        public void Tick()
        {
            // Once the remaining time reaches zero, ticks stop counting, so OutOfTime is raised
            // once.
            if (Paused || TimeRemaining <= 0 || float.IsPositiveInfinity(timeLimit)) return;
            var before = TimeRemaining;
            TimePassed += Time.deltaTime;
            Alert(before, 15 * 60, FifteenMinRemaining);
            Alert(before, 10 * 60, TenMinRemaining);
            Alert(before, 5 * 60, FiveMinRemaining);
            if (TimeRemaining <= 0) OutOfTime?.Invoke();
        }

        private void Alert(float before, float mark, Action alert)
        {
            // An alert fires only on the frame the remaining time drops from above the mark to at
            // or below it; for example, 900.01 to 899.99 fires the 15-minute event, and a saved
            // time that is already past a mark never fires that mark.
            if (before > mark && TimeRemaining <= mark) alert?.Invoke();
        }
    }
}
