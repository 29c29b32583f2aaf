/*
 * WaitUntil stores a new Promise together with its predicate in a list. Zenject calls Tick every
 * frame, and Tick resolves and removes each entry whose predicate now returns true. Cancel instead
 * removes the entry and rejects its promise, so the promise is settled through one path only.
 */
using System;
using System.Collections.Generic;
using RSG;
using Zenject;

namespace Utils.Timer
{
    /// <summary>
    /// Resolves promises once their condition holds, checked every frame.
    /// </summary>
    public class PromiseWaiter : ITickable
    {
        private readonly List<KeyValuePair<Promise, Func<bool>>> waiting = new List<KeyValuePair<Promise, Func<bool>>>();

        public IPromise WaitUntil(Func<bool> predicate)
        {
            var promise = new Promise();
            waiting.Add(new KeyValuePair<Promise, Func<bool>>(promise, predicate));
            return promise;
        }

        public bool Cancel(IPromise promise)
        {
            // Entries are matched by promise reference, and only the first match is taken; a
            // promise that was never returned by WaitUntil gives false.
            var index = waiting.FindIndex(x => x.Key == promise);
            if (index < 0) return false;
            var cancelled = waiting[index].Key;
            waiting.RemoveAt(index);
            cancelled.Reject(new OperationCanceledException("The wait was cancelled"));
            return true;
        }

        public void Tick()
        {
            // Iterating over a copy lets matched entries be removed from the list inside the loop.
            foreach (var wait in waiting.ToArray())
            {
                if (!wait.Value()) continue;
                waiting.Remove(wait);
                wait.Key.Resolve();
            }
        }
    }
}
