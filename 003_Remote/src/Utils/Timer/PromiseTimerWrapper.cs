/*
 * Each wait creates a Promise, starts a coroutine on the injected AsyncProcessor that yields the
 * matching Unity instruction, and records the promise-to-coroutine pair in waiting. When the
 * instruction completes, the coroutine removes that entry and resolves the promise. Cancel removes
 * the entry, stops the coroutine and rejects the promise. The dictionary is the shared state that
 * keeps these outcomes apart: whichever step removes the entry first settles the promise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RSG;
using UnityEngine;

namespace Utils.Timer
{
    /// <summary>
    /// Promises that resolve after a delay or a condition, run as coroutines on the AsyncProcessor.
    /// </summary>
    public class PromiseTimerWrapper : ITimer
    {
        private readonly AsyncProcessor asyncProcessor;
        private readonly Dictionary<IPromise, Coroutine> waiting = new Dictionary<IPromise, Coroutine>();

        public PromiseTimerWrapper(AsyncProcessor asyncProcessor)
        {
            this.asyncProcessor = asyncProcessor;
        }

        public IPromise WaitFor(float seconds) => Wait(new WaitForSeconds(seconds));

        public IPromise WaitForFixedUpdate() => Wait(new WaitForFixedUpdate());

        public IPromise WaitForEndOfFrame() => Wait(new WaitForEndOfFrame());

        /// <summary>
        /// The returned promise is a Then-chained one, not a key in waiting, so passing it to
        /// Cancel returns false.
        /// </summary>
        public IPromise<T> WaitForEndOfFrame<T>(T value) => WaitForEndOfFrame().Then(() => Promise<T>.Resolved(value));

        public IPromise WaitUntil(Func<float, bool> predicate)
        {
            // The predicate receives the seconds since this call, measured with scaled game time;
            // for example, t => t >= 2 passes two game seconds later.
            var start = Time.time;
            return Wait(new WaitUntil(() => predicate(Time.time - start)));
        }

        public IPromise WaitWhile(Func<float, bool> predicate)
        {
            var start = Time.time;
            return Wait(new WaitWhile(() => predicate(Time.time - start)));
        }

        public bool Cancel(IPromise promise)
        {
            if (promise == null || !waiting.TryGetValue(promise, out var coroutine)) return false;
            waiting.Remove(promise);
            asyncProcessor.StopCoroutine(coroutine);
            ((Promise) promise).Reject(new OperationCanceledException("The wait was cancelled"));
            return true;
        }

        private IPromise Wait(object instruction)
        {
            var promise = new Promise();
            // StartCoroutine runs Resolve only up to its first yield, so the entry is stored
            // before the coroutine resumes and looks it up.
            waiting[promise] = asyncProcessor.StartCoroutine(Resolve(promise, instruction));
            return promise;
        }

        private IEnumerator Resolve(Promise promise, object instruction)
        {
            yield return instruction;
            // A missing entry means Cancel already removed and rejected this promise, so it must
            // not also be resolved.
            if (!waiting.Remove(promise)) yield break;
            promise.Resolve();
        }
    }
}
